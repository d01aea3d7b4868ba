// A stand-in for the Unity engine: scene loading, done at the end of the frame.
namespace UnityEngine.SceneManagement;

public static class SceneManager
{
    public static string loadedScene;
    // The host builds a scene's objects when it loads.
    public static System.Action<string> sceneLoaded;
    internal static string pending;

    public static void LoadScene(string sceneName) => pending = sceneName;
}

// A stand-in for the Unity engine: the selected UI object.
namespace UnityEngine.EventSystems;

public class EventSystem : Behaviour
{
    public GameObject currentSelectedGameObject;

    public void SetSelectedGameObject(GameObject selected)
    {
        currentSelectedGameObject = selected;
    }
}

// A stand-in for the Unity engine: the frame loop, time and input, driven by the host.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public static class Engine
{
    internal static List<GameObject> objects = new List<GameObject>();
    internal static List<Object> destroyed = new List<Object>();
    internal static List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();

    // The components on the objects in play, in creation order.
    internal static IEnumerable<T> Live<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>());

    // The engine's state is static: the host starts each run from nothing.
    public static void Reset()
    {
        Clear();
        Time.time = 0f;
        Time.timeScale = 1f;
        Input.axes.Clear();
        Input.pressed.Clear();
        Application.isQuitting = false;
        SceneManager.pending = null;
    }

    static void Clear()
    {
        objects.Clear();
        destroyed.Clear();
        coroutines.Clear();
        Physics2D.touching.Clear();
    }

    public static void Frame(float seconds)
    {
        Time.deltaTime = seconds * Time.timeScale;
        Time.time += Time.deltaTime;
        // With time stopped there are no fixed steps, but Update still reads the Pause button.
        if (Time.deltaTime > 0f)
        {
            Call("FixedUpdate");
            Physics2D.Step(Time.deltaTime);
        }
        Call("Update");
        coroutines.ToList().ForEach(Resume);
        Call("LateUpdate");
        foreach (Object o in destroyed)
        {
            if (o is GameObject gameObject)
            {
                gameObject.destroyed = true;
                objects.Remove(gameObject);
            }
            else if (o is Component component)
            {
                component.gameObject.components.Remove(component);
            }
        }
        destroyed.Clear();
        Input.pressed.Clear();
        if (SceneManager.pending != null)
        {
            Clear();
            SceneManager.loadedScene = SceneManager.pending;
            SceneManager.pending = null;
            SceneManager.sceneLoaded(SceneManager.loadedScene);
        }
    }

    static void Call(string message)
    {
        foreach (MonoBehaviour b in Live<MonoBehaviour>().Where(b => b.enabled && !b.started).ToList())
        {
            b.started = true;
            Send(b, "Start");
        }
        foreach (MonoBehaviour b in Live<MonoBehaviour>().Where(b => b.enabled).ToList())
        {
            Send(b, message);
        }
    }

    // Messages go by name to private and protected methods too.
    internal static void Send(MonoBehaviour b, string message, params object[] args)
    {
        b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?
            .Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    // Each coroutine steps at most once a frame, so yield null waits a frame.
    static void Resume((MonoBehaviour owner, IEnumerator routine) r)
    {
        if (!r.owner.gameObject.activeInHierarchy || !r.owner.gameObject.components.Contains(r.owner))
        {
            coroutines.Remove(r);
        }
        else if (!(r.routine.Current is WaitForSeconds wait && Time.time < wait.until))
        {
            if (!r.routine.MoveNext())
            {
                coroutines.Remove(r);
            }
            else if (r.routine.Current is WaitForSeconds next)
            {
                next.until = Time.time + next.seconds;
            }
        }
    }
}

public static class Time
{
    public static float timeScale = 1f, deltaTime, time;
}

public static class Input
{
    // The host's side: the axes the player holds, and the buttons down in this frame.
    public static Dictionary<string, float> axes = new Dictionary<string, float>();
    public static HashSet<string> pressed = new HashSet<string>();

    public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);

    public static bool GetButtonDown(string buttonName) => pressed.Contains(buttonName);
}

public static class Application
{
    public static bool isQuitting;

    public static void Quit() => isQuitting = true;
}

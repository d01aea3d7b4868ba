// A stand-in for the Unity engine: objects and components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Object
{
    public string name;

    // Carried out at the end of the frame, so a script may still read what it destroys.
    public static void Destroy(Object obj) => Engine.destroyed.Add(obj);

    // The copy is in play, with its components' field values, and starts anew.
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        // The copy keeps the original name, where Unity adds "(Clone)". Rotation and children are
        // not copied. Component fields are shallow copies, so references, such as an Animator's
        // values dictionary, stay shared with the original, where Unity remaps references inside
        // the copied hierarchy.
        GameObject copy = new GameObject(original.name) { tag = original.tag };
        copy.transform.position = position;
        foreach (Component component in original.components)
        {
            Component clone = (Component)component.MemberwiseClone();
            clone.gameObject = copy;
            if (clone is MonoBehaviour behaviour)
            {
                behaviour.started = false;
            }
            copy.components.Add(clone);
        }
        return copy;
    }

    public static T[] FindObjectsOfType<T>() => Engine.Live<T>().ToArray();

    public static T FindObjectOfType<T>() => Engine.Live<T>().FirstOrDefault();
}

public class GameObject : Object
{
    public Transform transform = new Transform();
    public string tag;
    public bool activeSelf = true;
    internal List<Component> components = new List<Component>();
    internal bool destroyed;

    // A prefab is made with inScene false: out of play until it is copied.
    public GameObject(string name, bool inScene = true)
    {
        this.name = name;
        transform.gameObject = this;
        if (inScene)
        {
            Engine.objects.Add(this);
        }
    }

    public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public void SetActive(bool value) => activeSelf = value;

    public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);

    public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);
}

public class Transform
{
    public GameObject gameObject;
    public Transform parent;
    public Vector3 localPosition;
    public Vector3 localScale = Vector3.one;

    /// <summary>
    /// This is always world up here, whereas Unity rotates it with the transform.
    /// </summary>
    public Vector3 up => new Vector3(0f, 1f, 0f);

    // A child keeps its offset from its parent, so it moves with it.
    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + localPosition;
        set => localPosition = parent == null ? value : value - parent.position;
    }
}

public class RectTransform : Transform
{
    public Vector2 sizeDelta;
}

public class Component : Object
{
    public GameObject gameObject;

    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public T GetComponentInParent<T>()
    {
        Transform t = transform;
        while (t.gameObject.GetComponent<T>() == null && t.parent != null)
        {
            t = t.parent;
        }
        return t.gameObject.GetComponent<T>();
    }

    public T GetComponentInChildren<T>()
    {
        // Only direct children are searched, and inactive ones are not skipped; Unity searches all
        // descendants and by default skips inactive ones.
        return Engine.objects.Where(o => o.transform.parent == transform).Prepend(gameObject)
            .Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    public bool CompareTag(string tag) => gameObject.tag == tag;
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool started;

    public void StartCoroutine(IEnumerator routine) => Engine.coroutines.Add((this, routine));
}

public class WaitForSeconds
{
    internal float seconds;
    internal float until;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class Animator : Component
{
    public Dictionary<string, object> values = new Dictionary<string, object>();

    public void SetBool(string name, bool value) => values[name] = value;

    public void SetFloat(string name, float value) => values[name] = value;

    public void SetTrigger(string name) => values[name] = true;
}

public class ParticleSystem : Component
{
    public bool isPlaying;

    public void Play() => isPlaying = true;

    public void Stop() => isPlaying = false;
}

public class AudioSource : Component
{
    public AudioClip clip;
    public AudioClip lastPlayed;

    public void Play() => lastPlayed = clip;

    public void PlayOneShot(AudioClip oneShot) => lastPlayed = oneShot;
}

// Art and sound are blank placeholders with a name.
public class AudioClip : Object
{
}

public class Sprite : Object
{
}

public class SpriteRenderer : Component
{
    public Color color = new Color(1f, 1f, 1f, 1f);
}

public class RangeAttribute : Attribute
{
    public RangeAttribute(float min, float max)
    {
    }
}

public class SerializeFieldAttribute : Attribute
{
}

public class HideInInspectorAttribute : Attribute
{
}

// A stand-in for the Unity engine: UI parts that keep what is set on them.
using UnityEngine.EventSystems;

namespace UnityEngine.UI;

public class Image : Behaviour
{
    public Sprite sprite;
    public RectTransform rectTransform = new RectTransform();
    float fill = 1f;

    public float fillAmount
    {
        get => fill;
        set => fill = Mathf.Clamp01(value);
    }
}

public class Button : Behaviour
{
    public bool interactable = true;

    public void Select()
    {
        FindObjectOfType<EventSystem>().SetSelectedGameObject(gameObject);
    }
}

/*
 * Destroys the game object this component is attached to.
 */
using UnityEngine;

public class FadeOutObj : MonoBehaviour
{
    void DestroyThisPlease()
    {
        Destroy(this.gameObject);
    }
}

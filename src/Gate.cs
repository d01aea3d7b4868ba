using UnityEngine;

public class Gate : StoneKeys
{
    public StoneType keyStone;

    /// <summary>
    /// Opening takes the gate out of the scene, so its solid collider no longer blocks the passage.
    /// </summary>
    public void OpenGate()
    {
        Destroy(this.gameObject);
    }
}

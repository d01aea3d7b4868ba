using UnityEngine;

public class Key : StoneKeys
{
    public StoneType keystone;
    //Change up down direction
    public float frequency;

    //Change height of jump
    public float magnitude;

    Vector3 axis;
    Vector3 pos;

    // Start is called before the first frame update
    void Start()
    {
        pos = transform.position;
        axis = transform.up;
    }

    // Update is called once per frame
    void Update()
    {
        // Bobs around its spawn position; moving the transform elsewhere is overwritten every
        // frame.
        transform.position = pos + axis * Mathf.Sin(Time.time * frequency) * magnitude;
    }
}

/*
 * Spends a carried key stone on a gate when the player touches this trigger. A submarine key that
 * matches the gate's stone type is cleared and its UI slot is emptied. An inert copy of the stone
 * is then spawned at the player. Each frame, Update glides that copy toward the gate. Once it
 * arrives, a coroutine fades it out, opens the gate and destroys both the copy and this trigger.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GateTrigger : MonoBehaviour
{
    public Gate gate;
    public GameObject stonePrefab;
    public float travelSpeed;
    Vector3 velocity;

    private GameObject spawnedKey;
    private bool triggerGateOpening;

    AudioSource aSource;

    // Start is called before the first frame update
    void Start()
    {
        // Starting velocity for SmoothDamp, which then rewrites it every frame.
        velocity = new Vector3(travelSpeed, 0f, 0f);
        aSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if (triggerGateOpening == true)
        {
            KeyMoveAnimation();
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("Player"))
        {
            KeySlots[] slots = FindObjectsOfType<KeySlots>();

            for (int i = 0; i < slots.Length; i++)
            {
                if (slots[i].slotType == gate.keyStone)
                {
                    // Index i links each slot to the matching entry of the submarine's keys array,
                    // so both must follow the same order.
                    if(col.GetComponent<Submarine>().keys[i] == true)
                    {
                        aSource.Play();
                        col.GetComponent<Submarine>().keys[i] = false;
                        slots[i].EmptyKeySlot();
                        spawnedKey = Instantiate(stonePrefab, col.transform.position, Quaternion.identity);
                        // Removing the collider and the Key component stops the copy from being
                        // picked up again or bobbing in place.
                        Destroy(spawnedKey.GetComponent<PolygonCollider2D>());
                        Destroy(spawnedKey.GetComponent<Key>());
                        triggerGateOpening = true;
                    }
                }
            }
        }
       
    }

    void KeyMoveAnimation()
    {
        // With a smoothing time of 0.4 s, the copy covers most of the distance in roughly that
        // time and then slows near the gate.
        spawnedKey.transform.position = Vector3.SmoothDamp(spawnedKey.transform.position, gate.transform.position, ref velocity, 0.4f);
        // Arrival is a 0.005 unit window on x only; the first frame inside it ends the travel and
        // starts the fade once.
        if(spawnedKey.transform.position.x >= gate.transform.position.x - .005f && 
            spawnedKey.transform.position.x <= gate.transform.position.x + 0.005f)
        {
            triggerGateOpening = false;
            StartCoroutine(StoneFade());
        }       
    }

    IEnumerator StoneFade()
    {
        Color fadeColor = spawnedKey.GetComponent<SpriteRenderer>().color;
        // Alpha drops in 0.1 steps with a 0.06 s pause between them, so the fade takes about 0.6
        // s.
        for (float f = 1f; f >= 0; f -= 0.1f)
        {
            fadeColor.a = f;
            spawnedKey.GetComponent<SpriteRenderer>().color = fadeColor;
            yield return new WaitForSeconds(0.06f);
        }
       
        // The gate opens only after the fade has finished.
        gate.OpenGate();
        Destroy(spawnedKey);
        Destroy(this.gameObject);
    }
}

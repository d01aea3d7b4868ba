/*
 * Drives a jellyfish that bobs along its up axis around a moving centre point and faces the
 * player. While FishRange reports the player in range, the jellyfish drifts toward them. Touching
 * the player drains air and triggers the hit animation. The jellyfish then retreats to its spawn
 * point and resumes bobbing from there.
 */
using UnityEngine;

public class Jellyfish : MonoBehaviour
{
    [Range(0f, 1f)]
    public float jellyDamage;

    public float moveSpeed;

    //Change up down direction
    public float frequency;

    //Change height of jump
    public float magnitude;

    Vector3 axis;
    /// <summary>
    /// Centre of the bob; chasing moves this point, not the transform, so the bobbing continues
    /// during a chase.
    /// </summary>
    Vector3 pos;

    private Submarine player;
    public bool playerInRange;
    bool hitPlayer;
    Vector3 initialPos;

    [HideInInspector]
    public Animator anim;
    [HideInInspector]
    public ParticleSystem ripples;

    AudioSource aSource;

    // Start is called before the first frame update
    void Start()
    {
        initialPos = transform.position;
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Submarine>();
        pos = transform.position;
        axis = transform.up;
        anim = GetComponent<Animator>();
        ripples = GetComponentInChildren<ParticleSystem>();
        aSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        // A negative x scale mirrors the sprite so that it faces a player on its right.
        if(transform.position.x < player.transform.position.x)
        {
            transform.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            transform.localScale = Vector3.one;
        }

        if (playerInRange == true)
        {
            pos = Vector3.MoveTowards(pos, player.transform.position, moveSpeed * Time.deltaTime);
        }

        if(hitPlayer == false)
        {
            transform.position = pos + axis * Mathf.Sin(Time.time * frequency) * magnitude;
        }

        if(hitPlayer == true)
        {
            // Retreats at 1.5 times moveSpeed, so a speed of 2 gives 3 units per second.
            transform.position = Vector3.MoveTowards(transform.position, initialPos, (moveSpeed * 1.5f) * Time.deltaTime);
            // MoveTowards lands exactly on its target, so this equality check ends the retreat.
            if(transform.position == initialPos)
            {
                hitPlayer = false;

                // Resetting the centre to the spawn point lets bobbing resume from there and not
                // from where the chase stopped.
                pos = transform.position;
            }
        }

    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("Player"))
        {
            // No clamp is applied here, so air can go below zero, and the submarine's next air
            // check ends the game.
            col.GetComponent<Submarine>().AirSupply -= jellyDamage;
            col.GetComponent<Submarine>().anim.SetTrigger("SubHit");
            playerInRange = false;
            hitPlayer = true;
            anim.SetBool("PlayerInRange", false);
            ripples.Play();
            aSource.Play();
        }
    }
}

/*
 * Controls the player submarine. It reads the input axes in fixed steps, pushes the rigidbody with
 * a force and flips the sprite toward the direction of travel. Air drains every frame, and game
 * over is triggered when it falls below zero. The game-over step locks input, lets the hull sink
 * and flags the SceneController. Other scripts change air through AirSupply and fill the keys
 * array.
 */
using UnityEngine;

public class Submarine : MonoBehaviour
{
    [Range(0, 10)]
    public float charSpeed;

    public float airTankMax;

    /// <summary>
    /// Air as a fraction, where 1 means a full tank.
    /// </summary>
    float airSupply;
    float horizontal;
    float vertical;

    public bool[] keys;

    Rigidbody2D rb;
    [HideInInspector]
    public Animator anim;

    public ParticleSystem bubbles;
    bool inputLock;

    AudioSource aSource;

    [SerializeField]
    AudioClip bubblePickup;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        airSupply = 1f;
        // One flag per key slot, indexed in the order that FindObjectsOfType returns the KeySlots.
        keys = new bool[4];  
        inputLock = false;
        anim = GetComponent<Animator>();
        aSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        ConsumeAir();
        Bubbles();
    }

    private void FixedUpdate()
    {
        if (inputLock == false)
        {
            horizontal = Input.GetAxis("Horizontal");
            vertical = Input.GetAxis("Vertical");

            FlipSprite();

            //Setting animation
            anim.SetFloat("spinSpeed", Mathf.Abs(horizontal));
            // When there is no horizontal input, the spin animation follows vertical input
            // instead.
            if (horizontal == 0)
            {
                anim.SetFloat("spinSpeed", Mathf.Abs(vertical));
            }

            Vector3 moveVector = new Vector3(horizontal, vertical, 0);
            rb.AddForce(moveVector * charSpeed);
        }
    }

    void FlipSprite()
    {
        if(horizontal < 0)
        {
            transform.localScale = new Vector3(-1, 1, 1);
        }
        if(horizontal > 0)
        {
            transform.localScale = Vector3.one;
        }
    }

    void Bubbles()
    {
        // Uses the last axis values read, which stop updating once input is locked.
        if(horizontal != 0 || vertical != 0)
        {

            if(bubbles.isPlaying == false)
            {
                bubbles.Play();
            } 
        }
        else
        {
            bubbles.Stop();
        }
    }

    void ConsumeAir()
    {
        // With airTankMax set to 60, a full tank of 1 empties in 60 seconds.
        airSupply -= Time.deltaTime * 1f / airTankMax;
        if(airSupply < 0)
        {
            GameOver();
        }
    }

    public void GameOver()
    {
        // Disabling the collider stops further trigger contacts, and gravity makes the submarine
        // sink.
        GetComponent<CircleCollider2D>().enabled = false;
        rb.gravityScale = 0.7f;
        inputLock = true;

        // Requires a scene object named exactly SceneController.
        GameObject.Find("SceneController").GetComponent<SceneController>().gameIsOver = true;
    }

    public float AirSupply { get => airSupply; set => airSupply = value; }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("Key"))
        {
            aSource.Play();
        }

        if (col.CompareTag("BubblePickup"))
        {
            aSource.PlayOneShot(bubblePickup);
        }
    }
}

/*
 * Passes the player's contact with this trigger to the parent Jellyfish. While the player stays
 * inside, the jellyfish chases with its ripples stopped. On exit the chase ends and the ripples
 * start again.
 */
using UnityEngine;

public class FishRange : MonoBehaviour
{
    private Jellyfish jFish;
    // Start is called before the first frame update
    void Start()
    {
        // Looked up on the parents, so this trigger must sit below a Jellyfish in the hierarchy.
        jFish = GetComponentInParent<Jellyfish>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerStay2D(Collider2D col)
    {
        if (col.CompareTag("Player"))
        {
            jFish.playerInRange = true;
            jFish.anim.SetBool("PlayerInRange", true);
            jFish.ripples.Stop(); 
        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (col.CompareTag("Player"))
        {
            jFish.playerInRange = false;
            jFish.anim.SetBool("PlayerInRange", false);
            jFish.ripples.Play();
        }
    }
}

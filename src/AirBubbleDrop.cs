using UnityEngine;

public class AirBubbleDrop : MonoBehaviour
{
    [Range(0f, 1f)]
    public float airAmount;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("Player"))
        {
            // Air is a 0..1 fraction of the tank, so clamping keeps a pickup from overfilling it;
            // the bubble is used up after one pickup.
            col.GetComponent<Submarine>().AirSupply = Mathf.Clamp01(col.GetComponent<Submarine>().AirSupply + airAmount);
            Destroy(this.gameObject);
        }
    }
}

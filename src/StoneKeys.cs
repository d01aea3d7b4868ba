/*
 * Base class for stone pickups. When the player touches a Key, that key's stone type is recorded
 * in the first matching keys entry that is still false. The matching UI slot is then filled and
 * the pickup disappears.
 */
using UnityEngine;

public class StoneKeys : MonoBehaviour
{
    public enum StoneType { Diamond, Emerald, Gold, Ruby };

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    protected void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("Player"))
        {
            KeySlots[] slots = FindObjectsOfType<KeySlots>();           

            for (int i = 0; i < slots.Length; i++)
            {
                // Reads the keystone from a Key component on the same object, so the handler
                // relies on the object having one.
                if(slots[i].slotType == GetComponent<Key>().keystone)
                {
                    // If the matching keys entry is already true, the stone stays in the world.
                    if (col.GetComponent<Submarine>().keys[i] == false)
                    {
                        col.GetComponent<Submarine>().keys[i] = true;
                        slots[i].FillKeySlot();
                        Destroy(this.gameObject);
                    }
                }
                
            }
        }
    }


}

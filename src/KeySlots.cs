using UnityEngine;
using UnityEngine.UI;

public class KeySlots : StoneKeys
{
    public StoneType slotType;

    Sprite emptySprite;
    [SerializeField]
    Sprite stoneSprite;

    Image slotImage;


    // Start is called before the first frame update
    void Start()
    {
        slotImage = GetComponent<Image>();
        // The sprite set in the scene is remembered as the empty look to restore later.
        emptySprite = slotImage.sprite;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void FillKeySlot()
    {
        slotImage.sprite = stoneSprite;
        // A filled slot shows the stone at 28 units, an empty one at 20.
        slotImage.rectTransform.sizeDelta = new Vector2(28f, 28f);
    }

    public void EmptyKeySlot()
    {
        slotImage.sprite = emptySprite;
        slotImage.rectTransform.sizeDelta = new Vector2(20f, 20f);
    }
}

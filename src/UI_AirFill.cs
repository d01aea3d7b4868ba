using UnityEngine;
using UnityEngine.UI;

public class UI_AirFill : MonoBehaviour
{
    [SerializeField]
    Submarine subm;

    Image airFill;
    // Start is called before the first frame update
    void Start()
    {
        airFill = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        // Air is already a 0..1 fraction, which fillAmount expects.
        airFill.fillAmount = subm.AirSupply;
    }
}

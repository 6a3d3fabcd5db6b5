/*
 * Drives one store slot for a powerup. SetPowerup fills the slot's cost, name, description and
 * icon. TogglePowerupPurchaseButton shows exactly one of three buttons: owned, purchasable or
 * unavailable.
 */
using UnityEngine;
using UnityEngine.UI;

public class StorePowerupBox : MonoBehaviour {

    /// <summary>
    /// The cost shown comes from this slot number, not from the powerup passed to SetPowerup.
    /// </summary>
    public int SlotNumber;
    public Text CostText;
    public Text CostTextDisabled;
    public Text DescriptionText;
    public Text NameText;

    public Image Icon;

    public PowerupsController.POWERUPS Powerup;

    public Transform ButtonPurchase;
    public Transform ButtonDisabled;
    public Transform HasPowerupButton;

    /// <summary>
    /// Matches the enable argument of the last call to TogglePowerupPurchaseButton that had
    /// purchased set to false. A purchased call leaves it unchanged.
    /// </summary>
    public bool Enabled;

	// Use this for initialization
	void Start ()
    {
	    	
	}

    void Update()
    {
    }
	
    public void SetPowerup(PowerupsController.POWERUPS power)
    {
        CostText.text = PowerupsController.Instance.GetPowerupCost(SlotNumber).ToString();
        // The same cost goes to both labels, so the price reads the same whether the purchase
        // button or the disabled button is showing.
        CostTextDisabled.text = PowerupsController.Instance.GetPowerupCost(SlotNumber).ToString();
        NameText.text = MyboxLocaleController.Instance.Translate(PowerupsController.Instance.GetPowerupName(power));

        // The translated string goes into the label, while the untranslated string from
        // PowerupsController is kept as the TranslateText default.
        NameText.GetComponent<TranslateText>().DefaultText = PowerupsController.Instance.GetPowerupName(power);

        DescriptionText.text = MyboxLocaleController.Instance.Translate(PowerupsController.Instance.GetPowerupDescription(power));

        DescriptionText.GetComponent<TranslateText>().DefaultText = PowerupsController.Instance.GetPowerupDescription(power);
        Icon.sprite = PowerupsController.Instance.GetPowerupIcon(power);
        // Powerup is recorded only after the visuals are set. Until SetPowerup runs, it keeps its
        // Inspector value.
        Powerup = power;
    }

    /// <summary>
    /// The purchased flag takes priority over enable. For example, (true, true) shows only
    /// HasPowerupButton, while (false, false) shows only ButtonDisabled and sets Enabled to false.
    /// </summary>
    public void TogglePowerupPurchaseButton(bool enable, bool purchased)
    {
       if (purchased)
       {
           // inactive buttons
           ButtonDisabled.gameObject.SetActive(false);
           ButtonPurchase.gameObject.SetActive(false);

           HasPowerupButton.gameObject.SetActive(true);
       }
       else
       {
           HasPowerupButton.gameObject.SetActive(false);
            
           if (enable)
           {
               Enabled = true;

               ButtonDisabled.gameObject.SetActive(false);
               ButtonPurchase.gameObject.SetActive(true);
           }
           else
           {
               Enabled = false;

               ButtonPurchase.gameObject.SetActive(false);
               ButtonDisabled.gameObject.SetActive(true);
           }
       }
    }
}

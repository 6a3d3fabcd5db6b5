/*
 * Builds a three-character bundle offer from the characters that are still locked, and unlocks
 * them once the bundle is bought. Roll picks three distinct locked characters and fills in their
 * names and avatars. It records each one's store ID in OfferStoreIds and shows the price of the
 * bundle product. The purchase listener reads those stored IDs, so Roll must succeed before a
 * purchase is handled. The listener is attached only while the popup is enabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoreLimitedOfferPopup_IAP : MonoBehaviour
{
    /// <summary>
    /// These three arrays run in parallel: slot 0, 1 and 2 of each describe the same offered
    /// character. Each array needs at least three entries.
    /// </summary>
    public Image[] OfferAvatares;
    public Text[] OfferNames;
    public string[] OfferStoreIds;
    public Text PurchaseCostText;

    private void OnEnable()
    {
        EventManager.StartListening("IAPOfferPurchased", IAPOfferPurchasedEvent);
    }

    private void OnDisable()
    {
        EventManager.StopListening("IAPOfferPurchased", IAPOfferPurchasedEvent);
    }

    public bool Roll()
    {
        // Collects the characters that are not unlocked, in the order of
        // CharacterControl.Characters.
        List<DodgerPlayer> locked = new List<DodgerPlayer>();
        foreach(GameObject obj in CharacterControl.Instance.Characters)
        {
            if (!CharacterControl.Instance.IsCharacterUNLocked(obj.GetComponent<DodgerPlayer>().Type))
            {
                locked.Add(obj.GetComponent<DodgerPlayer>());
            }
        }

        // not enough to offer
        if (locked.Count < 3)
        {
            // With fewer than three locked characters, nothing is written and the caller gets
            // false. Any earlier offer is left in the arrays.
            return false;
        }

        int option1 = 0;
        int option2 = 1;
        int option3 = 2;

        // With exactly three locked characters, the fixed indices 0, 1 and 2 are used. With more,
        // the integer Random.Range excludes its upper bound, so a count of 5 gives indices 0 to 4.
        // The loops redraw until all three indices differ.
        if (locked.Count > 3)
        {
            option1 = UnityEngine.Random.Range(0, locked.Count);

            option2 = UnityEngine.Random.Range(0, locked.Count);
            while (option2 == option1)
            { 
                option2 = UnityEngine.Random.Range(0, locked.Count);
            }

            option3 = UnityEngine.Random.Range(0, locked.Count);
            while (option2 == option3 || option3 == option1)
            {
                option3 = UnityEngine.Random.Range(0, locked.Count);
            }
        }

        
        OfferNames[0].text = locked[option1].Name;
        OfferNames[1].text = locked[option2].Name;
        OfferNames[2].text = locked[option3].Name;

        OfferAvatares[0].sprite = locked[option1].StaticAvatar;
        OfferAvatares[0].SetNativeSize();
        OfferAvatares[1].sprite = locked[option2].StaticAvatar;
        OfferAvatares[1].SetNativeSize();
        OfferAvatares[2].sprite = locked[option3].StaticAvatar;
        OfferAvatares[2].SetNativeSize();

        // These IDs are what IAPOfferPurchasedEvent later turns back into characters to unlock.
        OfferStoreIds[0] = PurchaseManager.Instance.GetCharacterStoreId(locked[option1].Type);
        OfferStoreIds[1] = PurchaseManager.Instance.GetCharacterStoreId(locked[option2].Type);
        OfferStoreIds[2] = PurchaseManager.Instance.GetCharacterStoreId(locked[option3].Type);

        // One price covers the whole bundle, taken from the OFFER_IAP_1 product rather than from
        // the three character IDs.
        PurchaseCostText.text = PurchaseManager.Instance.GetPriceTag(PurchaseManager.OFFER_IAP_1);

        return true;
    }

    private void IAPOfferPurchasedEvent(GameEventArg ev)
    {
        // Each stored ID is checked on its own. An ID that does not map to a character returns
        // UNDEFINED and is skipped, so the other slots still unlock.
        CharacterControl.CHARACTERS tmpChar = PurchaseManager.Instance.IsProductIdValidCharacter(OfferStoreIds[0]);

        if (tmpChar != CharacterControl.CHARACTERS.UNDEFINED)
        {
            CharacterControl.Instance.UnlockCharacter(tmpChar);
        }

        tmpChar = PurchaseManager.Instance.IsProductIdValidCharacter(OfferStoreIds[1]);

        if (tmpChar != CharacterControl.CHARACTERS.UNDEFINED)
        {
            CharacterControl.Instance.UnlockCharacter(tmpChar);
        }

        tmpChar = PurchaseManager.Instance.IsProductIdValidCharacter(OfferStoreIds[2]);

        if (tmpChar != CharacterControl.CHARACTERS.UNDEFINED)
        {
            CharacterControl.Instance.UnlockCharacter(tmpChar);
        }
    }
}

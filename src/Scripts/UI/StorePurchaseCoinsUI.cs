using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.EventSystems;

public class StorePurchaseCoinsUI : MonoBehaviour {

    public Text TextCostOption1;
    public Text TextCostOption2;
    public Text TextCostOption3;
    public Text TextCostOption4;
    public Text TextCostOption5;
    public Button DefaultGamepadSelection;

    private bool IsOpen;

    void OnEnable()
    {
        EventManager.StartListening("CoinsWonOfferwall", HandleCoinsWonOfferwallWon);
        EventManager.StartListening("CoinsPurchased", HandleCoinsPurchased);
        EventManager.StartListening("PurchaseManagerInitialized", PurchaseManagerInitializedHandler);
    }

    void OnDisable()
    {
        EventManager.StopListening("CoinsWonOfferwall", HandleCoinsWonOfferwallWon);
        EventManager.StopListening("CoinsPurchased", HandleCoinsPurchased);
        EventManager.StopListening("PurchaseManagerInitialized", PurchaseManagerInitializedHandler);
    }

    void Start()
    {
        UpdatePricesTags();
    }

    void PurchaseManagerInitializedHandler (GameEventArg evt)
    {
        UpdatePricesTags();
    }

    void HandleCoinsPurchased(GameEventArg evt)
    {
        AnimateOut();
    }

    public void Cancel()
    {
        SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_click, 0.5f, 1f);
        Invoke("CancelDelayed", 0.2f);
    }

    void UpdatePricesTags()
    {
        TextCostOption1.text = PurchaseManager.Instance.GetPriceTag(PurchaseManager.COIN_PACK_1);
        TextCostOption2.text = PurchaseManager.Instance.GetPriceTag(PurchaseManager.COIN_PACK_2);
        TextCostOption3.text = PurchaseManager.Instance.GetPriceTag(PurchaseManager.COIN_PACK_3);
        TextCostOption4.text = PurchaseManager.Instance.GetPriceTag(PurchaseManager.COIN_PACK_4);
        TextCostOption5.text = PurchaseManager.Instance.GetPriceTag(PurchaseManager.COIN_PACK_5);
    }

    void CancelDelayed()
    {
        AnimateOut();
    }

    public void Show()
    {
        SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_popup, 1f, 1f);
        StartCoroutine(AnimateIn());
    }

    IEnumerator AnimateIn()
    {
        IsOpen = true;
        GetComponent<Animator>().SetTrigger("show");
        yield return new WaitForSeconds(0.6f);
        if (CoreServices.Instance.HasController())
        {
            DefaultGamepadSelection.Select();
        }
    }

    void HandleCoinsWonOfferwallWon(GameEventArg evt)
    {
        Cancel();
    }
    void AnimateOut()
    {
        if (IsOpen)
        {   
            GetComponent<Animator>().SetTrigger("hide");
            if (PixelDodgeManager.Instance.StoreUI.gameObject.activeSelf)
            {
                PixelDodgeManager.Instance.DefaultGamepadSelectionCharacterStore.Select();
            }
            else
            {
                PixelDodgeManager.Instance.UIWinAPrize.openBtn.GetComponent<Button>().Select();
            }

            IsOpen = false;
        }
    }

    public void PurchaseOption(int option)
    {
        #if UNITY_IOS || UNITY_EDITOR_OSX || UNITY_IPHONE
        SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_click, 0.5f, 1f);
        #else
        SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_click, 0.5f, 1f);
        #endif

        StartCoroutine(PurchaseOptionDelayed(option, 0.2f));
    }

    IEnumerator PurchaseOptionDelayed(int option, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);

        switch (option)
        {
            case 1:
                PurchaseManager.Instance.BuyProductID(PurchaseManager.COIN_PACK_1);
                break;
            case 2:
                PurchaseManager.Instance.BuyProductID(PurchaseManager.COIN_PACK_2);
                break;
            case 3:
                PurchaseManager.Instance.BuyProductID(PurchaseManager.COIN_PACK_3);
                break;
            case 4:
                PurchaseManager.Instance.BuyProductID(PurchaseManager.COIN_PACK_4);
                break;
            case 5:
                PurchaseManager.Instance.BuyProductID(PurchaseManager.COIN_PACK_5);
                break;
        }
    }

    public void FreeCoins()
    {
        #if UNITY_IOS || UNITY_EDITOR_OSX || UNITY_IPHONE
        SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_click, 0.5f, 1f);
        #else
        SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_click, 0.5f, 1f);
        #endif

        Invoke("FreeCoinsDelayed", 0.2f);
    }

    void FreeCoinsDelayed()
    {
        AdsController.Instance.ShowTapjoyOfferwall();
    }
}

/*
 * Keeps a settings button in step with the saved vibration setting. When
 * PDSaveManager.vibrateDisabled is 1, it shows the DisabledImg overlay and adds "off" to the text,
 * and any other value shows "on". Start caches the text and applies the saved state. OnEnable
 * repeats that on later activations, and Toggle flips the value and saves it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsButtonVibrate : MonoBehaviour {

    private Animator anim;

    private Text textButton;

    public Transform DisabledImg;
    /// <summary>
    /// Set once Start has run. The first OnEnable comes before Start, when textButton is still
    /// null, so this flag holds it back.
    /// </summary>
    private bool wasStarted;

    void Awake()
    {
    }

    void OnEnable()
    {
        if (wasStarted)
        {
            if (PDSaveManager.vibrateDisabled == 1)
            {
                DisabledImg.gameObject.SetActive(true);
                textButton.transform.GetComponent<TranslateText>().SetAddedText("off");
            }
            else
            {
                DisabledImg.gameObject.SetActive(false);
                textButton.transform.GetComponent<TranslateText>().SetAddedText("on");
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        anim = transform.GetComponent<Animator>();

        // The first Text from GetComponentsInChildren, which also searches this object, becomes
        // the label. If there is none, indexing throws.
        textButton = transform.GetComponentsInChildren<Text>()[0];
        if (PDSaveManager.vibrateDisabled == 1)
        {
            DisabledImg.gameObject.SetActive(true);
            textButton.transform.GetComponent<TranslateText>().SetAddedText("off");
        }
        else
        {
            DisabledImg.gameObject.SetActive(false);
            textButton.transform.GetComponent<TranslateText>().SetAddedText("on");
        }

        wasStarted = true;
    }

    public void Toggle()
    {
        // Any value other than 1 is treated as enabled, so the else branch writes 1 and shows
        // "off".
        if (PDSaveManager.vibrateDisabled == 1)
        {
            PDSaveManager.vibrateDisabled = 0;
            DisabledImg.gameObject.SetActive(false);
            textButton.transform.GetComponent<TranslateText>().SetAddedText("on");
        }
        else
        {
            PDSaveManager.vibrateDisabled = 1;
            DisabledImg.gameObject.SetActive(true);
            textButton.transform.GetComponent<TranslateText>().SetAddedText("off");
        }

        PDSaveManager.SaveData();
    }
}

/*
 * Keeps a settings button in step with the saved sound setting. A value of 1 in
 * PDSaveManager.sound shows the DisabledImg overlay and adds "off" to the button text, and any
 * other value shows "on". Start caches the text and applies the saved state. OnEnable reapplies it
 * on later activations, and Toggle flips the value and saves it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsButtonSound : MonoBehaviour
{
    private Animator anim;
    private Text textButton;
    public Transform DisabledImg;
    /// <summary>
    /// Set at the end of Start. The first OnEnable runs before Start, while textButton is still
    /// null, so OnEnable must skip until this is true.
    /// </summary>
    private bool wasStarted;

    void OnEnable()
    {
        if (wasStarted)
        {
            if (PDSaveManager.sound == 1)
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

        // Uses the first Text found on this object or its children, and throws if there is none.
        textButton = transform.GetComponentsInChildren<Text>()[0];
        if (PDSaveManager.sound == 1)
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
        // Only 1 counts as off, so toggling from any other value, such as 2, writes 1.
        if (PDSaveManager.sound == 1)
        {
            PDSaveManager.sound = 0;
            DisabledImg.gameObject.SetActive(false);
            textButton.transform.GetComponent<TranslateText>().SetAddedText("on");
        }
        else
        {
            PDSaveManager.sound = 1;
            DisabledImg.gameObject.SetActive(true);
            textButton.transform.GetComponent<TranslateText>().SetAddedText("off");
        }

        // The new value is saved on every toggle, not only when the settings screen closes.
        PDSaveManager.SaveData();
    }
}

/*
 * TakeNewCharacterShot sets a flag. The next LateUpdate renders MyCamera into a 600 by 600 texture
 * kept in SavedScreenshot and writes it as a timestamped newchar PNG in the share folder.
 * ShareScreenshotNewCharacter then raises NewCharacterScreenShared, shares that file with a text,
 * records an analytics event and unlocks an achievement ten seconds later.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using TapjoyUnity;

public class ShareServiceStore : MonoBehaviour
{
    private bool takeHiResShot;

    public Camera MyCamera;

    public Texture2D SavedScreenshot;
    public Image Photo;

    private int resWidth = 600;
    private int resHeight = 600;

    public static ShareServiceStore Instance;

    /// <summary>
    /// Set only by LateUpdate, so sharing must follow a capture.
    /// </summary>
    private string lastFilenamePath;

    void Awake()
    {
        if (Instance == null) Instance = this;

    }

    private string ScreenShotName()
    {
        string subfolder = Application.persistentDataPath + "/share";

        if (!Directory.Exists(subfolder))
        {
            Directory.CreateDirectory(subfolder);
        }

        // Stamped to the second, so two captures within one second write the same file.
        return string.Format("{0}/newchar_{1}.png",
                             subfolder,
                             DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));


    }

    void TakeHiResShot()
    {
        takeHiResShot = true;
    }

    public void TakeNewCharacterShot(string score, int stars)
    {
        TakeHiResShot();
    }

    public void ShareScreenshotNewCharacter()
    {

        EventManager.TriggerEvent("NewCharacterScreenShared", new GameEventArg() { });

        // Shares whatever path the last capture wrote; before any capture the path is null.
        CoreServices.Instance.Share.ShareScreenshotWithText("Pixel Dodgers! http://www.game.example/play/", lastFilenamePath);

        Tapjoy.TrackEvent("share", "share_click", "STORE_NEW_CHARACTER", null, 0L);
        // Invoke finds ShowAchievement by name, so renaming it stops the unlock silently.
        Invoke("ShowAchievement", 10);
    }

    private void Start()
    {
        
    }

    void LateUpdate()
    {
        if (takeHiResShot)
        {
            RenderTexture rt = new RenderTexture(resWidth, resHeight, 24);
            MyCamera.targetTexture = rt;
            Texture2D screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);
            MyCamera.Render();
            RenderTexture.active = rt;
            screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
            screenShot.Apply();
            SavedScreenshot = screenShot;
            SaveScreenshot();
            MyCamera.targetTexture = null;
            RenderTexture.active = null;
            Destroy(rt);
            // Encoding still works after the render texture is destroyed, because the pixels were
            // already read into screenShot.
            byte[] bytes = screenShot.EncodeToPNG();
            lastFilenamePath = ScreenShotName();
            System.IO.File.WriteAllBytes(lastFilenamePath, bytes);
            Debug.Log(string.Format("Took screenshot to: {0}", lastFilenamePath));
            takeHiResShot = false;
        }
    }

    private void SaveScreenshot()
    {
        if (SavedScreenshot != null)
        {
            try
            {
            }
            catch (Exception)
            {

            }
        }
    }

    private void ShowAchievement()
    {
        PlayServices.Instance.UnlockAchievement(Achievements.Documentalist);
    }
}

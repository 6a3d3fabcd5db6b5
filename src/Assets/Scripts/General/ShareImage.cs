/*
 * Renders a share card with a dedicated camera, keeps it as a texture and sprite, and hands a PNG
 * of it to the share service. TakeNewCharShareShot or TakeUpgradeShareShot fills in the card's
 * name and avatar and sets a flag. The next LateUpdate renders MyCamera off-screen, stores the
 * result and raises ShareNewCharacterTaken; with autoShare it then calls Share. Share asks for
 * storage permission when needed. ActualShare writes the file, shares it, logs an analytics event
 * and unlocks an achievement ten seconds later.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using UnityAndroidPermissions;
using System.IO;

public class ShareImage : MonoBehaviour {

    /// <summary>
    /// Set by the first instance to wake; later instances leave it unchanged.
    /// </summary>
    public static ShareImage Instance;

	public enum SHARE_TYPE
	{
		SCORE,
		NEW_CHARACTER,
        FULL_UPGRADE
	};

	/// <summary>
	/// Starts at SCORE, the enum default, until a Take method sets it. It is sent as the analytics
	/// label.
	/// </summary>
	SHARE_TYPE CurrentShare;
    private static Action permissionCallback;

    private int resWidth = 512;
    private int resHeight = 512;

    private bool takeHiResShot;
   
    public Camera MyCamera;

	public Text newchar_name;
	public SpriteRenderer newchar_avatar;

    public bool autoShare = true;
    public Text NewCharText;
    private string lastFilenamePath;
    public Texture2D SavedScreenshot;
    public Sprite SavedScreenshotSprite;

    public Transform Stars;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    string ScreenShotName()
    {

        var screenshotFilename = Application.persistentDataPath + "/share";

        if (!Directory.Exists(screenshotFilename))
        {
            Directory.CreateDirectory(screenshotFilename);
        }

        // The file name is fixed, so each share overwrites the previous image.
        return string.Format("{0}/PixelDodgersShare2.png",
                              screenshotFilename);
    }

   

    void TakeHiResShot()
    { 
        takeHiResShot = true;
    }

	public void TakeUpgradeShareShot(string name, Sprite avatar, bool autoShare)
	{
		this.autoShare = autoShare;

		CurrentShare = SHARE_TYPE.FULL_UPGRADE;

		newchar_name.text = name;
		newchar_avatar.sprite = avatar;
        NewCharText.gameObject.SetActive(false);
        Stars.gameObject.SetActive(true);

		TakeHiResShot ();
	}

    public void TakeNewCharShareShot(string name, Sprite avatar, bool autoShare)
    {
        this.autoShare = autoShare;

        CurrentShare = SHARE_TYPE.NEW_CHARACTER;
   
        newchar_name.text = name;
        newchar_avatar.sprite = avatar;
        NewCharText.gameObject.SetActive(true);
        Stars.gameObject.SetActive(false);

        TakeHiResShot();
    }

    
    void LateUpdate()
    {
        if (takeHiResShot)
        {
            // The camera is switched on only for this one manual Render and switched off again
            // below.
            RenderTexture rt = new RenderTexture(resWidth, resHeight, 24);
            MyCamera.gameObject.SetActive(true); 
            MyCamera.targetTexture = rt;

            Texture2D shareText = new Texture2D(resWidth,resHeight, TextureFormat.RGB24, false);

            MyCamera.Render();
            // ReadPixels copies from the active render target, so rt must be made active before
            // the call.
            RenderTexture.active = rt;

            shareText.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
            shareText.Apply();
            // The old texture and sprite are destroyed before being replaced, so repeated captures
            // do not pile up textures.
            if (SavedScreenshot != null)
            {
                Destroy(SavedScreenshotSprite);
                Destroy(SavedScreenshot);
            }
            SavedScreenshot = shareText;
            // Sprite creation
            SavedScreenshotSprite = Sprite.Create(SavedScreenshot, new Rect(0, 0, SavedScreenshot.width, SavedScreenshot.height), new Vector2(0.5f, 0.5f));

            MyCamera.targetTexture = null;
            MyCamera.gameObject.SetActive(false);
            // Clearing the active target and destroying rt returns rendering to the screen and
            // frees the temporary target.
            RenderTexture.active = null; 
            Destroy(rt);
            takeHiResShot = false;

            EventManager.TriggerEvent("ShareNewCharacterTaken", new GameEventArg());

            if (autoShare)
            {
                Share();
            }
        }
    }

    public void Share()
    {
        if(UniAndroidPermission.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE))
        {
            ActualShare();
        }
        else
        {
            // If permission is refused, only a log line is written and nothing is shared.
            UniAndroidPermission.RequestPremission(AndroidPermission.WRITE_EXTERNAL_STORAGE, () =>
            {
                Debug.Log("PERMISSION GRANTED");
                ActualShare();

            }, () =>
            {
                Debug.Log("PERMISSION NOT GRANTED");
            });
        }
    }

    public void ActualShare()
    { 
        // Needs SavedScreenshot, so a capture or an assigned texture must exist before sharing.
        byte[] bytes = SavedScreenshot.EncodeToPNG();
        lastFilenamePath = ScreenShotName();
        System.IO.File.WriteAllBytes(lastFilenamePath, bytes);
        Debug.Log(string.Format("Took screenshot to: {0}", lastFilenamePath));

        CoreServices.Instance.Share.ShareScreenshotWithText(string.Empty, lastFilenamePath);

        TapjoyUnity.Tapjoy.TrackEvent("share", "share_click", CurrentShare.ToString(), null, 0L);

        Invoke("ShowAchievement", 10f);
    }

    void ShowAchievement()
    {
        PlayServices.Instance.UnlockAchievement(Achievements.Documentalist);
    }

}

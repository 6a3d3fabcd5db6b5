/*
 * Captures a 600 by 600 photo for the game-over screen and shares it on request.
 * TakeDeathScreenshot fills in the score and stars, waits a short random time, fires the flash
 * animation and sets a flag. The next LateUpdate consumes that flag by rendering MyCamera into
 * SavedScreenshot and showing it as a sprite. ShareGameplayScreenshot later encodes that texture
 * to a fixed file, first asking for Android storage permission if needed, and hands the file to
 * the share service.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using TapjoyUnity;
using UnityAndroidPermissions;

public class ShareService : MonoBehaviour
{
    private bool takeHiResShot;

    private int resWidth = 600;
    private int resHeight = 600;

    public Camera MyCamera;

    public Text Scoretext;
    public Transform[] ScoreStars;

    public Texture2D SavedScreenshot;
    public Image GameoverPhoto;
    public Transform GameoverPhotoDefault;

    public static ShareService Instance;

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

        // The name is fixed, so each share overwrites the previous file.
        return string.Format("{0}/PixelDodgersShare1.png",
                             subfolder);
    }

    void TakeHiResShot()
    {
        takeHiResShot = true;
    }

    public IEnumerator TakeDeathScreenshot(string score, int stars)
    {
        Scoretext.text = score + "!";
        //fill stars
        for (int i = 0; i < ScoreStars.Length; i++)
        {
            // With three star transforms and stars = 2, the first two are shown and the third is
            // hidden; a value of 0 or less hides them all.
            if (i < stars)
            {
                //enable star
                ScoreStars[i].gameObject.SetActive(true);
            }
            else
            {
                ScoreStars[i].gameObject.SetActive(false);
            }
        }


        // Must be started as a coroutine; the capture happens in a later LateUpdate, after this
        // delay.
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.2f, 0.5f));
        GetComponent<Animator>().SetTrigger("flash");
        TakeHiResShot();
    }

    public void ShareGameplayScreenshot()
    {
        if (!UniAndroidPermission.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE))
        {
            // If permission is refused, nothing is written or shared.
            UniAndroidPermission.RequestPremission(AndroidPermission.WRITE_EXTERNAL_STORAGE, () =>
            {
                Debug.Log("PERMISSION GRANTED");
                ActualShare();
            }, () =>
            {
                Debug.Log("PERMISSION NOT GRANTED");
            });
        }
        else
            ActualShare();
    }

    private void ActualShare()
    {
        // Needs a shot taken first, because SavedScreenshot is set only by LateUpdate.
        byte[] bytes = SavedScreenshot.EncodeToPNG();
        lastFilenamePath = ScreenShotName();
        System.IO.File.WriteAllBytes(lastFilenamePath, bytes);
        Debug.Log(string.Format("Took screenshot to: {0}", lastFilenamePath));

        EventManager.TriggerEvent("ShareImageTaken", new GameEventArg() { });

        CoreServices.Instance.Share.Share(string.Empty, lastFilenamePath, string.Empty, "Pixel Dodgers!");

        Tapjoy.TrackEvent("share", "share_click", "GAMEPLAY", null, 0L);
        Invoke("ShowAchievement", 10);
    }

    private void ShowAchievement()
    {
        PlayServices.Instance.UnlockAchievement(Achievements.Documentalist);
    }

    private void Start()
    {
        
    }

    void LateUpdate()
    {
        if (takeHiResShot)
        {
            RenderTexture rt = new RenderTexture(resWidth, resHeight, 24);
            // The camera is enabled only for this render and is disabled again once the shot is
            // stored.
            MyCamera.gameObject.SetActive(true);
            MyCamera.targetTexture = rt;
            Texture2D screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);
            MyCamera.Render();
            RenderTexture.active = rt;
            screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
            // Apply uploads the read pixels so that the sprite built from this texture shows them.
            screenShot.Apply();
            // The previous photo's sprite and texture are destroyed before being replaced, so
            // repeated deaths do not keep old textures alive.
            if (SavedScreenshot != null)
            {
                Destroy(GameoverPhoto.sprite);
                Destroy(SavedScreenshot);
            }
            SavedScreenshot = screenShot;
            SaveScreenshot();
            MyCamera.targetTexture = null;
            MyCamera.gameObject.SetActive(false);
            RenderTexture.active = null;
            Destroy(rt);
            takeHiResShot = false;
        }
    }

    private void SaveScreenshot()
    {
        if (SavedScreenshot != null)
        {
            GameoverPhotoDefault.gameObject.SetActive(false);
            try
            {
                GameoverPhoto.sprite = Sprite.Create(SavedScreenshot, new Rect(0, 0, SavedScreenshot.width, SavedScreenshot.height), new Vector2(0.5f, 0.5f));
            }
            catch (Exception)
            {
                GameoverPhotoDefault.gameObject.SetActive(true);
                GameoverPhoto.gameObject.SetActive(false);
            }
        }
        else
        {
            GameoverPhotoDefault.gameObject.SetActive(true);
            GameoverPhoto.gameObject.SetActive(false);
        }
    }
}

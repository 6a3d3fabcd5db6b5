/*
 * TakeScoreShareShot only raises a flag. The next LateUpdate renders MyCamera into a 512 by 512
 * texture, saves it as a timestamped PNG in a share folder under persistentDataPath, raises the
 * ShareImageTaken event and passes the file, with a text, to the share service. It then records a
 * share analytics event and unlocks an achievement ten seconds later.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using TapjoyUnity;

public class ShareGameplay : MonoBehaviour
{
	public enum SHARE_TYPE
	{
		SCORE,
		NEW_CHARACTER
	}
	
    private bool takeHiResShot;

	public Camera MyCamera;

    private int resWidth = 512;
	private int resHeight = 512;
	
	public static ShareGameplay Instance;
	
	void Awake ()
	{
		if(Instance == null) Instance = this;
	}

	private string ScreenShotName ()
    {
        // The share folder is created on first use so that the write has a target.
        string subfolder = Application.persistentDataPath + "/share";

        if(!Directory.Exists(subfolder))
        {
            Directory.CreateDirectory(subfolder);
        }

        return string.Format("{0}/screen_{1}.png", 
                             subfolder,
                             DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
    }

    void TakeHiResShot ()
    {
        takeHiResShot = true;
    }
	
	public void TakeScoreShareShot (string score, int stars)
	{
		TakeHiResShot();
    }

	void LateUpdate ()
    {
        if (takeHiResShot)
        {
            RenderTexture rt = new RenderTexture(resWidth, resHeight, 24);
            MyCamera.targetTexture = rt;
            Texture2D screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);
            MyCamera.Render();
            RenderTexture.active = rt;
            screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
            MyCamera.targetTexture = null;
            RenderTexture.active = null; 
            // The render texture and the texture are destroyed once the PNG bytes exist, so each
            // shot frees its own memory.
            Destroy(rt);
            byte[] bytes = screenShot.EncodeToPNG();
            Destroy(screenShot);
            string filename = ScreenShotName();
            System.IO.File.WriteAllBytes(filename, bytes);
            Debug.Log(string.Format("Took screenshot to: {0}", filename));
            takeHiResShot = false;
            EventManager.TriggerEvent("ShareImageTaken", new GameEventArg() { });

            CoreServices.Instance.Share.ShareScreenshotWithText("Pixel Dodgers! http://www.game.example/play/", filename);

            Tapjoy.TrackEvent("share", "share_click", "GAMEPLAY", null, 0L);
            // Invoke looks the method up by name, so renaming ShowAchievement breaks it without a
            // compile error.
            Invoke("ShowAchievement", 10);
        }
    }

    private void ShowAchievement ()
    {
        PlayServices.Instance.UnlockAchievement(Achievements.Documentalist);
    }
}

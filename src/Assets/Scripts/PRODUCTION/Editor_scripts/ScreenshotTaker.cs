/*
 * Captures a PNG of the attached camera's view at resWidth by resHeight when the K key is pressed
 * or TakeHiResShot is called, in edit mode as well as play mode. The request is a flag that
 * LateUpdate consumes. It renders the camera into a fresh render texture, reads the pixels back
 * into a texture, restores the camera and writes the bytes under persistentDataPath.
 */
using UnityEngine;
using System;
using System.IO;

[ExecuteInEditMode]
public class ScreenshotTaker : MonoBehaviour
{

    public RenderTexture rt;    
    public bool takeHiResShot;
    public int resWidth = 512;
    public int resHeight = 512;
    public static string ScreenShotName(int width, int height)
    {        
        // Names are stamped to the second, so two same-sized shots taken within one second
        // overwrite each other; a 512 by 512 shot is named screen_512x512_ followed by the
        // timestamp.
        return string.Format("{0}/screen_{1}x{2}_{3}.png",
                             Application.persistentDataPath,
                             width, height,
                             System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
    }

    // Use this for initialization
    void Start()
    {
     
    }

    public void TakeHiResShot()
    {
        takeHiResShot = true;
    }
    void LateUpdate()
    {
        takeHiResShot |= Input.GetKeyDown("k");
        if (takeHiResShot)
        {
            rt = new RenderTexture(resWidth, resHeight, 24);
            GetComponent<Camera>().targetTexture = rt;
            Texture2D screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);
            GetComponent<Camera>().Render();
            RenderTexture.active = rt;
            screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
            screenShot.Apply(false);
            GetComponent<Camera>().targetTexture = null;
            RenderTexture.active = null;
            DestroyImmediate(rt);
            byte[] bytes = screenShot.EncodeToPNG();
            DestroyImmediate(screenShot);
            string filename = ScreenShotName(resWidth, resHeight);
            System.IO.File.WriteAllBytes(filename, bytes);
            Debug.Log(string.Format("Took screenshot to: {0}", filename));
            takeHiResShot = false;
        }
    }
}

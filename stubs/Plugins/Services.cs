// Stand-ins for the phone-side plugins that the game calls: Tapjoy's event tracking (TapjoyUnity), OneSignal push,
// NativeShare (the share sheet), UnbiasedTime, UnityAndroidPermissions, 2D Toolkit's camera and sprite data, and the
// CameraFilterPack pixelisation effect. They log what the phone would do; none reaches a network.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace TapjoyUnity
{
    public static class Tapjoy
    {
        public static void TrackEvent(params object[] values) => Debug.Log("TAPJOY " + string.Join(" | ", values.Where(v => v != null)));
        // Currency earned on the offerwall; the stand-in completes no offer, so it is never raised.
        public delegate void OnEarnedCurrencyHandler(string currencyName, int amount);
        public static event OnEarnedCurrencyHandler OnEarnedCurrency;
    }
}

public static class OneSignal
{
    public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);
    public delegate void IdsAvailable(string playerId, string pushToken);
    public delegate void OnPostNotificationSuccess(Dictionary<string, object> response);
    public delegate void OnPostNotificationFailure(Dictionary<string, object> response);

    public static void Init(string appId, string googleProjectNumber, NotificationReceived handler, bool autoRegister) => Debug.Log("ONESIGNAL init " + appId);
    /// <summary>
    /// The callback runs at once with fixed ids, where OneSignal answers after registering the
    /// device.
    /// </summary>
    public static void GetIdsAvailable(IdsAvailable callback) => callback("local-player", "local-token");
    public static void PostNotification(Dictionary<string, object> notification, OnPostNotificationSuccess success, OnPostNotificationFailure failure)
    {
        Debug.Log("ONESIGNAL notification send_after " + (notification.TryGetValue("send_after", out object at) ? at : "now"));
        success?.Invoke(new Dictionary<string, object> { ["id"] = "local" });
    }
}

public class NativeShare : MonoBehaviour
{
    public void ShareScreenshotWithText(string text, string screenshotPath) => Share(text, screenshotPath, "", "");
    public void Share(string body, string filePath = null, string url = null, string subject = "", string mimeType = "text/html", bool chooser = false, string chooserText = "Select sharing app")
    {
        Debug.Log("SHARE \"" + subject + " " + body + " " + url + "\" file " + filePath + (File.Exists(filePath) ? " (exists)" : " (missing)"));
    }
}

public class UnbiasedTime
{
    public static UnbiasedTime Instance { get; } = new UnbiasedTime();
    public DateTime Now() => DateTime.Now;
}

namespace UnityAndroidPermissions
{
    public enum AndroidPermission { WRITE_EXTERNAL_STORAGE, READ_EXTERNAL_STORAGE }
    public static class UniAndroidPermission
    {
        /// <summary>
        /// Always true, and a request calls onAllow without asking, where the plugin checks and
        /// asks the Android system.
        /// </summary>
        public static bool IsPermitted(AndroidPermission permission) => true;
        public static void RequestPremission(AndroidPermission permission, Action onAllow = null, Action onDeny = null, Action onDenyAndNeverAskAgain = null) => onAllow?.Invoke();
    }
}

public class tk2dCamera : MonoBehaviour
{
    static tk2dCamera instance;
    public static tk2dCamera Instance => instance != null ? instance : instance = new GameObject("tk2dCamera").AddComponent<tk2dCamera>();
    public Vector2 NativeResolution = new Vector2(720, 1280);
}

public class tk2dSpriteCollectionData : UnityEngine.Object { }

public class CameraFilterPack_Pixel_Pixelisation : MonoBehaviour
{
    public static float ChangePixel = 1;
    public float _Pixelisation = 1;
    void Update() => _Pixelisation = ChangePixel;
}

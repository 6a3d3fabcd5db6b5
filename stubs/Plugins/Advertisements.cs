// Stand-in for Unity Ads (UnityEngine.Advertisements), an ad network: a rewarded video is ready once initialized;
// Show plays it for its length in game time on a hidden object of its own, then calls back Finished.
// A test can make no video ready (SetReadyForTests(false)).
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }
    public class ShowOptions { public Action<ShowResult> resultCallback; }

    public static class Advertisement
    {
        public const float VideoLength = 5f;
        static bool initialized, ready = true;
        public static bool isInitialized => initialized;
        public static bool isShowing { get; private set; }
        public static void SetReadyForTests(bool value) => ready = value;
        internal static void Reset() { initialized = isShowing = false; ready = true; }
        public static void Initialize(string gameId, bool testMode = false) { initialized = true; Debug.Log("UNITY ADS initialized " + gameId); }
        public static bool IsReady(string placementId = null) => initialized && ready && !isShowing;

        public static void Show(string placementId, ShowOptions options)
        {
            if (!IsReady(placementId)) { options?.resultCallback?.Invoke(ShowResult.Failed); return; }
            isShowing = true;
            Debug.Log("UNITY ADS playing video " + placementId);
            Engine.After("UnityAdsPlayer", VideoLength, () => { isShowing = false; options?.resultCallback?.Invoke(ShowResult.Finished); });
        }
    }
}

namespace TapjoyUnity
{
    // Stand-in for Tapjoy's offerwall placement: it opens and logs; no offer is completed, so no currency is earned.
    public class TJPlacement
    {
        readonly string name;
        TJPlacement(string name) { this.name = name; }
        public static TJPlacement CreatePlacement(string name) => new TJPlacement(name);
        public void RequestContent() => Debug.Log("TAPJOY placement " + name + " content requested");
        public void ShowContent() => Debug.Log("TAPJOY offerwall " + name + " opened");
    }
}

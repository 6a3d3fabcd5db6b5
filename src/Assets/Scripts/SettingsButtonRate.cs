/*
 * A press waits 0.2 seconds, then opens the rating flow and logs a tracking event.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class SettingsButtonRate : MonoBehaviour {

	public void Rate()
	{
		Invoke("RateDelayed", 0.2f);
	}

	void RateDelayed()
	{
		PixelDodgeManager.Instance.RateUs();
		TapjoyUnity.Tapjoy.TrackEvent("settings", "click rate us", 1);
	}
}

/*
 * Slides a store message panel showing a character sprite and a cost into view with HOTween, and
 * parks it hidden far above the screen for the next show.
 */
using Holoville.HOTween;
using UnityEngine;
using UnityEngine.UI;

public class MessageUIStore : MonoBehaviour
{
	public Text Cost;

	public Image SelectedChar;

	private Vector3 DisplayPosition = new Vector3(0f, 160f, 0f);

	private Vector3 ResetPosition = new Vector3(0f, 1500f, 0f);

	public void ShowMessage(Sprite sprite, string cost)
	{
		Cost.text = cost;
		SelectedChar.sprite = sprite;
		AnimateDown();
	}

	/// <summary>
	/// Deactivates the panel and moves it to y 1500, so the next ShowMessage slides down from
	/// there.
	/// </summary>
	public void Reset()
	{
		gameObject.SetActive(false);
		transform.position = ResetPosition;
	}

	private void AnimateDown()
	{
		// Activates first so the tween is visible, then moves the RectTransform position to (0,
		// 160, 0) over 0.8 s.
		gameObject.SetActive(true);
		HOTween.To(transform.GetComponent<RectTransform>(), 0.8f, new TweenParms().Prop("position", DisplayPosition));
	}
}

/*
 * Shows a text banner by activating it and tweening its position with HOTween over 0.5 s to a
 * fixed display point. Reset hides the banner and snaps it back to a point far above.
 */
using UnityEngine;
using UnityEngine.UI;
using Holoville.HOTween;

public class MessageUI : MonoBehaviour {

	private Vector3 DisplayPosition = new Vector3(0f, 490, 0f);
	private Vector3 ResetPosition = new Vector3(0f, 1500, 0f);

	public Text Message;

	public void ShowMessage(string message)
	{
		Message.text = message;
		AnimateDown();
	}

	public void Reset()
	{
		gameObject.SetActive(false);
		transform.position = ResetPosition;
	}

	private void AnimateDown()
	{
		gameObject.SetActive(true);
		// Tweens the world-space position, so a repeated ShowMessage starts from wherever the
		// banner currently is.
		HOTween.To(transform.GetComponent<RectTransform>(), 0.5f, new TweenParms().Prop("position", DisplayPosition));
	}
}

/*
 * Makes one rain drop fall diagonally from its start position to y = -1100, restarting while
 * Enable stays true.
 */
using Holoville.HOTween;
using UnityEngine;

public class Drop : MonoBehaviour
{
	public bool Enable;
	float bottom = -1100;
	float totalHeight = 2200;
	Vector3 origin = Vector3.zero;
	float baseTimeDrop = 0.6f;
	float baseMoveRight = 500;

	void Start ()
	{
		origin = transform.position;
	}

	public void Stop ()
	{
		Enable = false;
	}

	public void StartDrop ()
	{
		Enable = true;
		Reset ();
	}

	void Reset ()
	{
		transform.position = origin;
		// Time and leftward drift scale with fall height, which keeps the speed constant. From y
		// 1100 the fall takes 0.6 s and drifts 500 left; from y 0 it takes 0.3 s and drifts 250
		// left.
		float height = origin.y - bottom;
		float timeDrop = height * baseTimeDrop / totalHeight;
		float moveRight =  height * baseMoveRight / totalHeight;
		
		Vector3 finalPos = new Vector3 (origin.x - moveRight, bottom, origin.z);
		
		Holoville.HOTween.HOTween.To (transform, timeDrop, new Holoville.HOTween.TweenParms ().Prop ("position", finalPos).OnComplete (RainDropped, new object[] {}).Ease (Holoville.HOTween.EaseType.Linear));
	}

	void RainDropped (TweenEvent data)
	{
		if (Enable) {
			Reset ();
		}
	}
}

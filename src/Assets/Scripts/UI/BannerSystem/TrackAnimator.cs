/*
 * Holds a background Transform assigned in the inspector; it has no behaviour of its own.
 */
using UnityEngine;

public class TrackAnimator : MonoBehaviour {

	public Transform background;
}

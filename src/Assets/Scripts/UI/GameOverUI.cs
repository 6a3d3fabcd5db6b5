/*
 * Selects the Play button each time this object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverUI : MonoBehaviour {

	public Button ButtonPlay;

	void OnEnable()
	{
		ButtonPlay.Select();
	}
		
}

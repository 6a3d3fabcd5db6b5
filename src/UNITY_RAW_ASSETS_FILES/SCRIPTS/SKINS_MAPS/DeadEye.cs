/*
 * Moves a laser eye between three fixed positions with HOTween tweens and fires between moves
 * while a round runs. Move and ArrivedPos form a loop. On arrival, if the game is started and not
 * over, it shoots after 2 s and EndLaser moves it on 4 s later; otherwise it waits 4 s and moves
 * again. Start, continue and portal-resume events show its first child again after 4 s, but only
 * on the SPACE map.
 */
using System.Collections;
using UnityEngine;

public class DeadEye : MonoBehaviour
{
	int prevPos = 0;
	Vector3 pos1 = new Vector3 (-196, 120, 0);
	Vector3 pos2 = new Vector3 (0, 120, 0);
	Vector3 pos3 = new Vector3 (196, 120, 0);
    bool wasStarted = false;

	void OnEnable ()
	{
        EventManager.StartListening("PDGameContinued", HandleGameStarted);
		EventManager.StartListening ("PDGameStarted", HandleGameStarted);
		EventManager.StartListening("GameResumedAfterPortal", HandleGameStarted);
        // Start already calls Move, so this restarts the loop only on later re-enables.
        if(wasStarted){
            Move();
		}
	}

	void Start ()
	{
		Move ();
        wasStarted = true;
	}

	void OnDisable ()
	{
		// Clears the shoot flag and returns to the idle clip, so a disable during a laser leaves
		// the animator idle.
		transform.GetComponent<Animator>().SetBool("shoot", false);
		transform.GetComponent<Animator>().Play("dead_eye");
		EventManager.StopListening ("PDGameStarted", HandleGameStarted);
        EventManager.StopListening("PDGameContinued", HandleGameStarted);
        EventManager.StopListening("GameResumedAfterPortal", HandleGameStarted);
	}

	void HandleGameStarted (GameEventArg evt)
	{
		StartCoroutine (this.ReactivateObject ());
	}

	IEnumerator ReactivateObject ()
	{
		yield return new WaitForSeconds (4);
		if (MapController.Instance.CurrentMap == MapController.MAP_NAME.SPACE) {
			this.transform.GetChild(0).gameObject.SetActive(true);
		}
        
	}

	void StopMove ()
	{

	}

	void Update ()
	{

	}

	void Move ()
	{
		if (transform.parent.gameObject.activeSelf) {
			// prevPos 0 or 3 selects pos1, 1 selects pos2 and 2 selects pos3. After the first move
			// the counter runs 1, 2, 3, 1, so the eye visits pos1, pos2, pos3, pos1, pos2 in turn.
			Vector3 result = pos1;
			if (prevPos == 1) {
				result = pos2;
			} else if (prevPos == 2) {
				result = pos3;
			}
			Holoville.HOTween.HOTween.To (transform, 2, new Holoville.HOTween.TweenParms ().Prop ("position", result).OnComplete (ArrivedPos));
		}
	}

	void ArrivedPos ()
	{
		if (transform.parent.gameObject.activeSelf) {
			if (EndlessDodge.Instance != null && !EndlessDodge.Instance.isGameOver && EndlessDodge.Instance.gameStarted) {
                Invoke ("Shoot", 2);
			} else {
                Invoke ("Move", 4);
				prevPos++;
				if (prevPos > 3) {
					prevPos = 1;
				}
			}
		}
	}

	void Shoot ()
	{
		if (transform.parent.gameObject.activeSelf) {
			transform.GetComponent<Animator>().SetBool("shoot", true);
			transform.GetComponent<Animator>().Play("dead_eye_laser");
			Invoke ("EndLaser", 2);
			SoundController.Instance.PlayEffect(SoundController.Instance.snd_map_deadeye, 0.3f, 2f);
		}
	}

	void EndLaser ()
	{
		transform.GetComponent<Animator>().SetBool("shoot", false);
		transform.GetComponent<Animator>().Play("dead_eye");
        Invoke ("Move", 4);
		prevPos++;
		if (prevPos > 3) {
			prevPos = 1;
		}
	}
}

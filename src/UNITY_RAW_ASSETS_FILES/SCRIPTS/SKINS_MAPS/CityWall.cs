/*
 * Controls one wall segment that, while raised, removes any fireball entering its trigger.
 * AnimateUp raises it and starts the electric loop sound. It drops on game over, when re-enabled
 * after its first Start, or once the current square has differed from StaySquare for 0.2 seconds
 * in total. The loop sound stops only when no wall in MapController.CityWalls is still on.
 */
using UnityEngine;
public class CityWall : MonoBehaviour {

	public enum SIDE {TOP, RIGHT, BOTTOM, LEFT}
	public SIDE Side;

	public bool IsOn = false;
	public int Position;
	public Vector2 StaySquare;
	private float TimeUpTimer = 0f;
	private bool wasStarted = false;
	private float TimeUp = 0.2f;
		
	void OnEnable ()
	{
		EventManager.StartListening ("PDGameOver", HandleGameOver);
		if (wasStarted) {
			AnimateDown ();
		}
	}

	void OnDisable ()
	{
		EventManager.StopListening ("PDGameOver", HandleGameOver);
	}

	void Start ()
	{
		wasStarted = true;
	}

	void HandleGameOver (GameEventArg evt)
	{
		AnimateDown ();
	}

	/// <summary>
	/// Resets the timer even when the wall is already on, so a repeat call restarts the 0.2 s grace
	/// without replaying the sound.
	/// </summary>
	public void AnimateUp (){
		TimeUpTimer = 0f;
		if(!IsOn){
			IsOn = true;
			transform.GetChild(0).GetComponent<Animator>().SetBool("end", false);
			gameObject.SetActive(true);
			SoundController.Instance.PlayLoopedEffect(SoundController.Instance.snd_gameplay_electric,0.12f);
		}
	}

	public void AnimateDown(){
		IsOn = false;
		transform.GetChild(0).GetComponent<Animator>().SetBool("end", true);
		// IsOn is cleared first, so this wall never counts itself as still up.
		bool areAnyCityWallsUp = false;
		foreach(CityWall cw in MapController.Instance.CityWalls){
			if(cw.IsOn){
				areAnyCityWallsUp = true;
			}
		}
		if(!areAnyCityWallsUp){
			SoundController.Instance.StopLoopedEffect();
		}
	}

	void Update ()
	{
		if (IsOn && EndlessDodge.Instance.currentSquare != StaySquare) {
			this.TimeUpTimer += Time.deltaTime;
			if (TimeUpTimer >= TimeUp) {
				AnimateDown ();
			}
		}
	}

	void OnTriggerEnter2D (Collider2D c)
	{
		if(this.IsOn){
		   	Fireball f = c.gameObject.GetComponent<Fireball>();
			if(f!=null){
				EndlessDodge.Instance.RemoveFireball(f, true, true);
			}
		}
	}
}

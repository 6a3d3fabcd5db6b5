using UnityEngine;

public class WinAPrizeBallDown : MonoBehaviour {

    public WinAPrizeUI UIWinAPrize;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void TriggerBallJump()
    {
        UIWinAPrize.ShowJumpingBall();
    }

    /// <summary>
    /// The Image is disabled too, so reactivating the object alone still leaves the ball hidden.
    /// </summary>
    public void DisableBall()
    {
        this.gameObject.SetActive(false);
        GetComponent<UnityEngine.UI.Image>().enabled = false;
    }
}

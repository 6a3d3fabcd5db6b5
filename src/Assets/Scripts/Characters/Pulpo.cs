/*
 * Drives two tentacles that strike the grid square the player stands on. While a run is live and
 * its timer is past 2 s, Update checks the player's square each frame. A match on the left pair of
 * squares starts HitTentaculoLeft, and a match on the right pair starts HitTentaculoRight. Each
 * side has its own lock flag, set when an attack begins and cleared by a delayed Invoke, so each
 * side has at most one attack pending.
 */
using UnityEngine;
using System.Collections;

public class Pulpo : MonoBehaviour {

    public Animator TentaculoLeft;
    public Animator TentaculoRight;

    /// <summary>
    /// Each lock covers the 1 s wind-up plus the 2 s after the hit, so one side can start a new
    /// strike at most every 3 s.
    /// </summary>
    public bool LockTentaculoLeft;
    public bool LockTentaculoRight;

    void OnEnable()
    {
        EventManager.StartListening("GameResumedAfterPortal", HandleGameResumedAfterPortal);
    }

    void OnDisable()
    {
        EventManager.StopListening("GameResumedAfterPortal", HandleGameResumedAfterPortal);
    }

    void HandleGameResumedAfterPortal(GameEventArg ev)
    {
        // After a portal both sides stay locked for 2 s, so no strike can start right after
        // resuming.
        LockTentaculoLeft = true;
        LockTentaculoRight = true;
        Invoke("UnlockTentaculoLeft", 2f);
        Invoke("UnlockTentaculoRight", 2f);
    }

    IEnumerator HitTentaculoLeft()
    {
        LockTentaculoLeft = true;
        yield return new WaitForSeconds(1f);
        TentaculoLeft.SetTrigger("hit");
        SoundController.Instance.PlayEffect(SoundController.Instance.snd_tentaculo_hit, 0.3f, 3f);
        Invoke("UnlockTentaculoLeft", 2f);
    }

    void UnlockTentaculoLeft()
    {
        LockTentaculoLeft = false;
    }

    IEnumerator HitTentaculoRight()
    {
        LockTentaculoRight = true;
        yield return new WaitForSeconds(1f);
        TentaculoRight.SetTrigger("hit");
        SoundController.Instance.PlayEffect(SoundController.Instance.snd_tentaculo_hit, 0.3f, 3f);
        Invoke("UnlockTentaculoRight", 2f);
    }

    void UnlockTentaculoRight()
    {
        LockTentaculoRight = false;
    }

    // Update is called once per frame
    void Update () {

        if(EndlessDodge.Instance != null && !EndlessDodge.Instance.isGameOver && EndlessDodge.Instance.gameStarted && EndlessDodge.Instance.timer > 2f)
        { 

            if (!LockTentaculoLeft)
            {
                // The int casts truncate the square coordinates. The left tentacle covers squares
                // (1,1) and (2,1).
                if ((int)EndlessDodge.Instance.currentSquare.x == 1 && (int)EndlessDodge.Instance.currentSquare.y == 1 ||
                    (int)EndlessDodge.Instance.currentSquare.x == 2 && (int)EndlessDodge.Instance.currentSquare.y == 1)
                {
                    StartCoroutine(HitTentaculoLeft());
                }
            }

            if (!LockTentaculoRight) { 
                // The right tentacle covers squares (2,2) and (3,2).
                if ( (int)EndlessDodge.Instance.currentSquare.x == 2 && (int)EndlessDodge.Instance.currentSquare.y == 2 ||
                     (int)EndlessDodge.Instance.currentSquare.x == 3 && (int)EndlessDodge.Instance.currentSquare.y == 2)
                {
                    StartCoroutine(HitTentaculoRight());
                }
            }

        }

    }
}

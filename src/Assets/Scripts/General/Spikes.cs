/*
 * Raises spikes under a stored grid square every 3 seconds on the desert map. On the desert, game
 * start and post-portal resume turn the trap on, and a continue turns it back on after 4 s. Game
 * over turns it off. Update counts time while on and not warping. At each 3 s mark, AnimateUp
 * moves the spikes to pos and plays the animation, Damage reports the hit 0.2 s later, and
 * ResetAnim lowers the spikes 0.8 s after that.
 */
using UnityEngine;

public class Spikes : MonoBehaviour {


    private float timer;

    private float maxTimeInSquare = 3f;

    private bool IsOn;

    /// <summary>
    /// Grid square with 1 to 3 on each axis; the default (2,2) is the centre. It changes only
    /// through Reset.
    /// </summary>
    private Vector2 pos = new Vector2(2, 2);

    void OnEnable()
    {
        EventManager.StartListening("PDGameOver", HandleGameOver);
        EventManager.StartListening("PDGameStarted", HandleGameStarted);
        EventManager.StartListening("GameResumedAfterPortal", HandleWarp);
        EventManager.StartListening("PDGameContinued", HandleGameContinued);
    }

    void OnDisable()
    {
        EventManager.StopListening("PDGameOver", HandleGameOver);
        EventManager.StopListening("PDGameStarted", HandleGameStarted);
        EventManager.StopListening("PDGameContinued", HandleGameContinued);

        EventManager.StopListening("GameResumedAfterPortal", HandleWarp);
    }

    void HandleWarp(GameEventArg evt)
    {
        if(MapController.Instance.CurrentMap == MapController.MAP_NAME.DESERT)
        {
            // The spikes take the player's square at the moment of the warp and start a fresh 3 s
            // count.
            Reset(EndlessDodge.Instance.currentSquare);
            IsOn = true;
        }
    }

    void HandleGameOver(GameEventArg evt)
    {
        IsOn = false;
    }

    void HandleGameStarted(GameEventArg evt)
    {
        if (MapController.Instance.CurrentMap == MapController.MAP_NAME.DESERT)
        {
            IsOn = true;
        }
    }

    void HandleGameContinued(GameEventArg evt)
    {
       Invoke("AfterContinue", 4f);
    }

    void AfterContinue()
    {
        if (MapController.Instance.CurrentMap == MapController.MAP_NAME.DESERT)
        {
            timer = 0f;
            IsOn = true;
        }  
    }

    public void Reset(Vector2 currentPos)
    {
        timer = 0f;
        pos = currentPos;
    }

    void AnimateUp()
    {
        float pos_x;

        // Column 1, 2 or any other value maps to x -195, 0 or 195. Row 1, 2 or any other value
        // maps to y 195, 0 or -195. For example, (1,1) lands at (-195, 195).
        if (pos.x == 1)
        {
            pos_x = -195;
        }
        else if (pos.x == 2)
        {
            pos_x = 0;
        }
        else
        {
            pos_x = 195;
        }

        float pos_y;

        if (pos.y == 1)
        {
            pos_y = 195;
        }
        else if (pos.y == 2)
        {
            pos_y = 0;
        }
        else
        {
            pos_y = -195;
        }

        transform.position = new Vector3(pos_x, pos_y, 0);

        transform.GetComponent<Animator>().SetBool("play", true);
        transform.GetComponent<Animator>().Play("spikes");
    }

    void Update()
    {
        // During a warp the timer pauses rather than resetting.
        if (IsOn && !EndlessDodge.Instance.isWarping)
        {
            timer += Time.deltaTime;

            if (timer >= maxTimeInSquare)
            {
                timer = 0f;

                AnimateUp();
                    
                Invoke("Damage", 0.2f);
            }
        }
    }

    void Damage()
    {
        EndlessDodge.Instance.AwardSpikes();

        Invoke("ResetAnim", 0.8f);
    }

    void ResetAnim()
    {
        transform.GetComponent<Animator>().SetBool("play", false);
    }
}

/*
 * Cycles which temple walls are shown during a run. Every 4 s of live play, Update picks a random
 * action based on how many walls are active (zero, one or two), tracked in ActiveWall1 and
 * ActiveWall2. It then fires show or hide Animator triggers on the chosen walls and never calls
 * EnableBlockPass or DisableBlockPass itself. A portal resume forgets both active walls, and
 * disabling this object sends reset to whichever walls are still held.
 */
using UnityEngine;

public class TempleWalls : MonoBehaviour {

    public TempleWall[] Walls;
    /// <summary>
    /// Update sets ActiveWall2 only while ActiveWall1 is set, and the two never refer to the same
    /// wall.
    /// </summary>
    public TempleWall ActiveWall1;
    public TempleWall ActiveWall2;

    /// <summary>
    /// Advances only during live play, so the 4 s count pauses between runs.
    /// </summary>
    float timerToggle;

    void OnEnable()
    {
        EventManager.StartListening("GameResumedAfterPortal", HandleGameResumedAfterPortal);
    }

    void OnDisable()
    {
        if (ActiveWall1 != null)
        {
            ActiveWall1.GetComponent<Animator>().SetTrigger("reset");
        }

        if (ActiveWall2 != null)
        {
            ActiveWall2.GetComponent<Animator>().SetTrigger("reset");
        }

        EventManager.StopListening("GameResumedAfterPortal", HandleGameResumedAfterPortal);
    }

    void HandleGameResumedAfterPortal(GameEventArg ev)
    {
        // No hide trigger is sent, so the next tick starts over by showing one new wall.
        ActiveWall1 = null;
        ActiveWall2 = null;
    }

    // Update is called once per frame
    void Update () {

        float maxTime = 4f;

        if (EndlessDodge.Instance != null && !EndlessDodge.Instance.isGameOver && EndlessDodge.Instance.gameStarted)
        {
            timerToggle += Time.deltaTime;

            if (timerToggle >= maxTime)
            {
                timerToggle = 0f;

                //se não tiver nenhuma, liga 1
                if (ActiveWall1 == null)
                {
                    // The int overload excludes Walls.Length as the upper bound, so any wall can
                    // be picked.
                    ActiveWall1 = Walls[Random.Range(0, Walls.Length)];
                    ActiveWall1.GetComponent<Animator>().SetTrigger("show");
                }
                else
                {
                    //1 = 30%
                    //2 = 30%
                    //3 = 30%
                    //4 = 10%

                    int chance = Random.Range(0, 100);

                    //se ainda não tiver a segunda
                    if (ActiveWall2 == null)
                    {
                        //faz aparecer a segunda
                        if (chance < 30)
                        {
                            // chance 0 to 29 (30%): a second wall is redrawn until it differs from
                            // the first. These redraw loops need at least two walls, and the
                            // two-wall branches below need three, or they never end.
                            ActiveWall2 = Walls[Random.Range(0, Walls.Length)];

                            while (ActiveWall1 == ActiveWall2)
                            {
                                ActiveWall2 = Walls[Random.Range(0, Walls.Length)];
                            }

                            ActiveWall2.GetComponent<Animator>().SetTrigger("show");
                        }
                        //troca de posição
                        else if (chance < 60)
                        {
                            // chance 30 to 59 (30%): the single wall jumps to a different wall;
                            // the new one is shown and the old one hidden.
                            TempleWall move = Walls[Random.Range(0, Walls.Length)];

                            while (ActiveWall1 == move)
                            {
                                move = Walls[Random.Range(0, Walls.Length)];
                            }

                            move.GetComponent<Animator>().SetTrigger("show");
                            ActiveWall1.GetComponent<Animator>().SetTrigger("hide");

                            ActiveWall1 = move;
                        }
                        //aparecem as 2
                        else if (chance < 90)
                        {
                            // chance 60 to 89 (30%): the single wall is replaced by two new walls,
                            // each different from it and from each other. 90 to 99 changes
                            // nothing.
                            TempleWall move1 = Walls[Random.Range(0, Walls.Length)];
                            TempleWall move2 = Walls[Random.Range(0, Walls.Length)];

                            while (ActiveWall1 == move1)
                            {
                                move1 = Walls[Random.Range(0, Walls.Length)];
                            }
                            while (ActiveWall1 == move2 || move1 == move2)
                            {
                                move2 = Walls[Random.Range(0, Walls.Length)];
                            }

                            move1.GetComponent<Animator>().SetTrigger("show");
                            move2.GetComponent<Animator>().SetTrigger("show");
                            ActiveWall1.GetComponent<Animator>().SetTrigger("hide");

                            ActiveWall1 = move1;
                            ActiveWall2 = move2;
                        }
                        else
                        {
                            //nada acontece
                        }
                    }
                    //já estão aparecendo 2
                    else
                    {
                        //troca uma das 2 de lugar
                        if (chance < 45)
                        {
                            // chance 0 to 44 (45%): the second wall moves to a wall that neither
                            // active wall occupies.
                            TempleWall move = Walls[Random.Range(0, Walls.Length)];
                            while (ActiveWall1 == move || ActiveWall2 == move)
                            {
                                move = Walls[Random.Range(0, Walls.Length)];
                            }
                            move.GetComponent<Animator>().SetTrigger("show");
                            ActiveWall2.GetComponent<Animator>().SetTrigger("hide");

                            ActiveWall2 = move;
                        }
                        //remove uma das 2
                        else if (chance < 90)
                        {
                            // chance 45 to 89 (45%) hides the second wall, leaving only
                            // ActiveWall1. 90 to 99 changes nothing.
                            ActiveWall2.GetComponent<Animator>().SetTrigger("hide");
                            ActiveWall2 = null;
                        }
                        else
                        {
                            //nada acontece
                        }
                    }
                    
                }
            }
        }
    }
}

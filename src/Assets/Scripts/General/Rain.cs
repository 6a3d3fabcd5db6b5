/*
 * Runs a weather cycle on a cloud overlay. MakeRain activates the object and fades the cloud alpha
 * up; at 0.5 alpha, RainStart turns on every drop and splash. StopRain turns them off and fades
 * the clouds back out, and RainStopped then deactivates everything. Between the fades, Update runs
 * a thunder timer that flashes the cloud colour through a short brightness ramp. The GettingDark
 * and GettingClear flags pick which phase Update runs, and darkening is checked first.
 */
using UnityEngine;

public class Rain : MonoBehaviour {

    public Drop[] Drops;

    public SpriteRenderer Clouds;

    bool GettingDark;
    bool GettingClear;

    /// <summary>
    /// Seconds, compared against the rounded thunderTimer. It starts at 5 and is redrawn after each
    /// flash.
    /// </summary>
    private int thunderTimeSep = 5;

    float cloudsAlpha;

    private float thunderTimer;
    private bool thundering;

    public RainSplash[] Splashes;

    // Update is called once per frame
    void Update()
    {

        if (this.gameObject.activeSelf)
        {
            if (GettingDark)
            {
                // Alpha rises 0.001 per frame, so reaching 0.5 takes about 500 frames whatever the
                // frame time.
                cloudsAlpha += 0.001f;

                Clouds.color = new Color(0f, 0f, 0f, cloudsAlpha);

                if (cloudsAlpha >= 0.5f)
                {
                    GettingDark = false;
                    RainStart();
                }
            }
            else if (GettingClear)
            {
                cloudsAlpha -= 0.001f;

                Clouds.color = new Color(0f, 0f, 0f, cloudsAlpha);

                if (cloudsAlpha <= 0f)
                {
                    GettingClear = false;
                    RainStopped();
                }
            }
            else
            {
                thunderTimer += Time.deltaTime;

                // Example: with thunderTimeSep at 2, a timer of 1.6 rounds to 2 and starts a
                // flash.
                if(Mathf.Round(thunderTimer) >= thunderTimeSep)
                {
                    thundering = true;
                }

                if (thundering)
                {
                    // Each frame moves the grey level one step, from 0 to 0.5, 0.6, 0.7, 0.8, 0.9
                    // and back to 0. One flash therefore lasts six frames and keeps the current
                    // alpha.
                    if(Clouds.color.b == 0)
                    {
                        Clouds.color = new Color(0.5f, 0.5f, 0.5f, cloudsAlpha);
                    }
                    else if (Clouds.color.b == 0.5f)
                    {
                        Clouds.color = new Color(0.6f, 0.6f, 0.6f, cloudsAlpha);
                    }
                    else if (Clouds.color.b == 0.6f)
                    {
                        Clouds.color = new Color(0.7f, 0.7f, 0.7f, cloudsAlpha);
                    }
                    else if (Clouds.color.b == 0.7f)
                    {
                        Clouds.color = new Color(0.8f, 0.8f, 0.8f, cloudsAlpha);
                    }
                    else if (Clouds.color.b == 0.8f)
                    {
                        Clouds.color = new Color(0.9f, 0.9f, 0.9f, cloudsAlpha);
                    }
                    else if (Clouds.color.b == 0.9f)
                    {
                        Clouds.color = new Color(0f, 0f, 0f, cloudsAlpha);
                        
                        // stop thundering
                        thundering = false;
                        thunderTimer = 0f;
                        // The int overload excludes the upper bound, so the next gap is 2, 3, 4 or
                        // 5 seconds.
                        thunderTimeSep = UnityEngine.Random.Range(2, 6);
                    }
                }
            }
        }

    }

    public void MakeRain()
    {
        this.gameObject.SetActive(true);
        GettingDark = true;
    }

    void RainStart()
    {
        // Restarting the thunder timer here makes the first flash wait a full gap after the rain
        // begins.
        thunderTimer = 0f;

        foreach(Drop d in Drops)
        {
            d.gameObject.SetActive(true);
            d.StartDrop();
        }

        foreach(RainSplash rd in Splashes)
        {
            rd.TurnOn();
        }
    }

    public void StopRain()
    {
        foreach (Drop d in Drops)
        {
            d.Stop();
        }

        foreach (RainSplash rd in Splashes)
        {
            rd.TurnOff();
        }

        // Drops and splashes stop at once; the clouds then fade over the following frames in
        // Update.
        GettingClear = true;
    }

    void RainStopped()
    {
        thundering = false;
        this.gameObject.SetActive(false);

        foreach (Drop d in Drops)
        {
            d.gameObject.SetActive(false);
        }
    }
}

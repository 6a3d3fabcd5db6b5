/*
 * Switches a stadium screen between a live feed during play and rotating idle panels at other
 * times. While a run is live, the feed is shown and the three panels are hidden. Outside play the
 * feed is hidden and a timer picks one panel at random. Each newly shown panel's images get a
 * black-and-white or normal material, depending on whether the stadium map is locked.
 */
using UnityEngine;
using UnityEngine.UI;

public class StadiumTvImage : MonoBehaviour {

    public Transform LiveTV;

    public Image OverGraphTV;
    public Image Cometarista1;
    public Image Cometarista2;

    /// <summary>
    /// Counts only outside play, and it is not cleared when play starts.
    /// </summary>
    float timerZapping;

    void Update()
    { 
        if(EndlessDodge.Instance != null && EndlessDodge.Instance.gameStarted && !EndlessDodge.Instance.isGameOver)
        {
            LiveTV.gameObject.SetActive(true);
            Cometarista1.gameObject.SetActive(false);
            Cometarista2.gameObject.SetActive(false);
            OverGraphTV.gameObject.SetActive(false);
        }
        else
        { 
            LiveTV.gameObject.SetActive(false);

            timerZapping += Time.deltaTime;

            // A new panel is picked every 5 s. It is also picked at once when none is showing, as
            // on the first frame after play ends, because the live branch hid all three.
            if (timerZapping > 5 || (!Cometarista1.gameObject.activeSelf && !Cometarista2.gameObject.activeSelf && !OverGraphTV.gameObject.activeSelf))
            {
                timerZapping = 0f;

                int rand = Random.Range(0, 100);

                // Read on every switch, so unlocking the stadium recolours only the next panel
                // shown.
                bool isLocked = MapController.Instance.IsMapLocked(MapController.MAP_NAME.STADIUM, false);

                // rand runs from 0 to 99. Values 0 to 32 pick Cometarista1 (33%), 33 to 65 pick
                // Cometarista2 (33%), and 66 to 99 pick OverGraphTV (34%).
                if (rand < 33)
                {
                    Cometarista1.gameObject.SetActive(true);
                    foreach (Image i in Cometarista1.GetComponentsInChildren<Image>())
                    {
                        if (isLocked)
                        {
                            i.material = MapController.Instance.BWMaterial;
                        }
                        else
                        {
                            i.material = MapController.Instance.NormalMaterial;
                        }
                    }
                    Cometarista2.gameObject.SetActive(false);
                    OverGraphTV.gameObject.SetActive(false);
                }
                else if (rand < 66)
                {
                    Cometarista1.gameObject.SetActive(false);
                    Cometarista2.gameObject.SetActive(true);
                    foreach (Image i in Cometarista2.GetComponentsInChildren<Image>())
                    {
                        if (isLocked)
                        {
                            i.material = MapController.Instance.BWMaterial;
                        }
                        else
                        {
                            i.material = MapController.Instance.NormalMaterial;
                        }
                    }
                    OverGraphTV.gameObject.SetActive(false);
                }
                else
                {
                    Cometarista1.gameObject.SetActive(false);
                    Cometarista2.gameObject.SetActive(false);
                    OverGraphTV.gameObject.SetActive(true);
                    foreach (Image i in OverGraphTV.GetComponentsInChildren<Image>())
                    {
                        if (isLocked)
                        {
                            i.material = MapController.Instance.BWMaterial;
                        }
                        else
                        {
                            i.material = MapController.Instance.NormalMaterial;
                        }
                    }
                }
            }
        }
    }

}

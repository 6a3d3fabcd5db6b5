/*
 * Plays a splash animation at a random spot every Delay seconds while switched on. TurnOn starts a
 * Play loop that schedules itself again. TurnOff clears IsOn so the loop stops scheduling itself.
 * Update hides the sprite whenever the map's current platform is inactive.
 */
using UnityEngine;

public class RainSplash : MonoBehaviour {

    private float minX = -253;
    private float maxX = 260;
    private float minY = -250;
    private float maxY = 260;

    private bool IsOn;
    public float Delay;

    void FindRandomPosition()
    {

        Vector3 dropPosition = new Vector3(UnityEngine.Random.Range(minX, maxX), UnityEngine.Random.Range(minY, maxY), 0);
        transform.position = dropPosition;
    }

    public void TurnOn()
    {
        IsOn = true;
        this.gameObject.SetActive(true);
        Invoke("Play", Delay);
    }

    void Play()
    {
        FindRandomPosition();
        GetComponent<Animator>().SetTrigger("play");

        // Play schedules itself again only while IsOn holds, so clearing it ends the chain after
        // at most one more call.
        if (IsOn)
        {
            Invoke("Play", Delay);
        }
    }

    public void TurnOff()
    {
        IsOn = false;
        this.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        ////hide / show if active tiles
        if (IsOn)
        {
            if (MapController.Instance.CurrentPlatform.gameObject.activeSelf)
            {
                GetComponent<SpriteRenderer>().enabled = true;
            }
            else
            {
                GetComponent<SpriteRenderer>().enabled = false;
            }
        }
    }

}

/*
 * Animates one coin in three chained HOTween stages each time it is enabled: a burst from the
 * parent's position to finalPosition while scaling, a slower drift down with the Animator's
 * "brillo" flag on, then a quick flight to the pocket image. On arrival it plays a coin sound,
 * hides its sprite and moves the TextCoins counter part of the way toward PDSaveManager.Coins. The
 * coin whose OrderToRetrieve is 10 writes the exact total.
 */
using Holoville.HOTween;
using UnityEngine;
using UnityEngine.UI;

public class CoinAnimation : MonoBehaviour
{
    public Vector3 finalPosition;
    public Vector3 finalScale;

    public Image pocket;
    public float OrderToRetrieve;
    public Text TextCoins;

    float explodeAnimateTime = .3f;
    float slidedownAnimateTime = 1f;
    float goToPocketAnimateTime = 0.2f;
    float slidedownSpace = 50f;
    
    public Vector3 pocketScale = new Vector3(0.8f, 0.8f, 0.8f);
    public float defaultScale = 1.2f;

    void OnEnable()
    {
        AnimateExplode();
    }

    // Use this for initialization
    void Start ()
    {
    }
	
	// Update is called once per frame
	void Update ()
    {
	}

    void AnimateExplode()
    {
        // Resets scale and position on every enable, so a reused coin replays from its parent.
        transform.localScale = Vector3.one;
        transform.position = transform.parent.position;
        GetComponent<SpriteRenderer>().enabled = true;

        HOTween.To(transform, explodeAnimateTime, new TweenParms().Prop("localScale", finalScale));
        HOTween.To(transform, explodeAnimateTime, new TweenParms().Prop("position", finalPosition).OnComplete(ExplodeAnimationEnd));
    }

    void ExplodeAnimationEnd(TweenEvent data)
    {
        transform.GetComponent<Animator>().SetBool("brillo", true);
        
        var posdown = new Vector3(finalPosition.x, finalPosition.y - slidedownSpace, finalPosition.z);
        // Each unit of OrderToRetrieve adds 0.1 s to the drift, so order 3 takes 1.3 s and coins
        // arrive one after another.
        HOTween.To(transform, slidedownAnimateTime + OrderToRetrieve / 10, new TweenParms().Prop("position", posdown).OnComplete(AnimateDownEnd));
    }

    void AnimateDownEnd(TweenEvent data)
    {
        transform.GetComponent<Animator>().SetBool("brillo", false);

        HOTween.To(transform, goToPocketAnimateTime, new TweenParms().Prop("localScale", pocketScale));
        HOTween.To(transform, goToPocketAnimateTime, new TweenParms().Prop("position", pocket.transform.position).OnComplete(GoToPocketAnimateEnd));
    }

    void GoToPocketAnimateEnd(TweenEvent data)
    {
        SoundController.Instance.PlayEffect(SoundController.Instance.snd_coin);
        GetComponent<SpriteRenderer>().enabled = false;

        var totalCoins = PDSaveManager.Coins;
        // The last coin writes the total directly, which absorbs what flooring left behind.
        if (OrderToRetrieve == 10)
        {
            TextCoins.text = "" + totalCoins;
        }
        else
        {
            // Splits the remaining gap over the coins still to come, this one included. With total
            // 100, text 40 and order 7 this gives floor(60 / 4) = 15. TextCoins.text must hold an
            // integer, or int.Parse throws.
            var coinsToAdd = Mathf.FloorToInt((totalCoins - int.Parse(TextCoins.text)) / (10f - OrderToRetrieve + 1));
            TextCoins.text = "" + (int.Parse(TextCoins.text) + coinsToAdd);
        }
    }
}

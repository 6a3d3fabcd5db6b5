/*
 * UI heart icon that shows one of four sprites based on full or empty and poison flags. It
 * remembers its last state, so repeated calls with the same flags neither reassign the sprite nor
 * replay an animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class Heart : MonoBehaviour {

	/// <summary>
	/// Defaults to FULL_LIFE, the first enum value, so an initial changeHeart(true) changes
	/// nothing.
	/// </summary>
	private HEART_STATE State;
	public bool isFull;

	public Sprite fullHeart;
	public Sprite emptyHeart;
	public Sprite poisonHeart;
	public Sprite poisonHeartGreyed;

	/// <summary>
	/// Entering full poison plays "poison". Greyed poison plays "poison" only when coming from full
	/// life. Emptying plays "take_life". Refilling swaps the sprite with no animation.
	/// </summary>
	public void changeHeart(bool full, bool poision = false)
	{
		if (full)
		{
			if (poision)
			{
				if (State != HEART_STATE.FULL_POISON)
				{
					State = HEART_STATE.FULL_POISON;
					GetComponent<Image>().sprite = poisonHeart;
					GetComponent<Animator>().SetTrigger("poison");
				}
			}
			else
			{
				if (State != HEART_STATE.FULL_LIFE)
				{
					State = HEART_STATE.FULL_LIFE;
					GetComponent<Image>().sprite = fullHeart;
				}
			}
		}
		else
		{
			if (poision)
			{
				if (State != HEART_STATE.GRAYED_POISON)
				{
					if (State == HEART_STATE.FULL_LIFE)
					{
						GetComponent<Animator>().SetTrigger("poison");
					}
					State = HEART_STATE.GRAYED_POISON;
					GetComponent<Image>().sprite = poisonHeartGreyed;
				}
			}
			else
			{
				if (State != HEART_STATE.EMPTY_LIFE)
				{
					State = HEART_STATE.EMPTY_LIFE;
					GetComponent<Image>().sprite = emptyHeart;
					GetComponent<Animator>().SetTrigger("take_life");
				}
			}
		}
	}

	private enum HEART_STATE
	{
		FULL_LIFE, EMPTY_LIFE, FULL_POISON, GRAYED_POISON
	}
}

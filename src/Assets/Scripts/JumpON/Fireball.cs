/*
 * Moves a projectile each frame along `direction` scaled by `speed`, and switches it between
 * fireball, poison and coin forms. Each form sets an animator trigger and orients the sprite by
 * the side it comes from. Every Make* method calls Reset first, which zeroes the sprite alpha and
 * sets `resetting`; the next Update then re-sends the state's trigger and makes the sprite opaque.
 * WearOffEffect starts a per-frame alpha swap between this sprite and the first child's sprite.
 * Trigger contacts hand the fireball back to EndlessDodge.Instance, either awarding a coin or
 * reporting a hit.
 */
using UnityEngine;

public class Fireball : MonoBehaviour {

	public FIREBALL_STATE State;

	public float speed;
	public Vector3 direction;
	public Animator AdditionalAnim;

	public Animator Anim;

	private bool isWearingOff;
	private bool isWearingOffEffectIncreasing = true;

	/// <summary>
	/// Added to speed by MakeBoost and subtracted by DisableBoost, with no check of hasBoost; for
	/// example, speed 250 becomes 400 and then 250 again.
	/// </summary>
	private const float BOOST_AMOUNT = 150;
	private bool hasBoost;

	/// <summary>
	/// Starts true, so the first Update after creation re-sends the state's trigger and sets alpha
	/// to 1.
	/// </summary>
	private bool resetting = true;

	public SpriteRenderer sr;

	/// <summary>
	/// Hides the sprite on enable; Update makes it opaque again, through the resetting branch or
	/// the alpha &lt; 1 check.
	/// </summary>
	private void OnEnable()
	{
		sr.material.color = new Color(sr.material.color.r, sr.material.color.g, sr.material.color.b, 0);
	}

	public void Reset()
	{
		sr.material.color = new Color(sr.material.color.r, sr.material.color.g, sr.material.color.b, 0f);
		State = Fireball.FIREBALL_STATE.NORMAL;
		resetting = true;
		hasBoost = false;
		ResetWearOff();
	}

	public void MakeBoost()
	{
		hasBoost = true;
		speed += BOOST_AMOUNT;
	}

	public void DisableBoost()
	{
		hasBoost = false;
		speed -= BOOST_AMOUNT;
	}

	/// <summary>
	/// Reset runs first because it forces State to NORMAL. ResetDirection runs last because it
	/// reads the new State.
	/// </summary>
	public void MakeCoin(bool isBillete = false)
	{
		Reset();
		State = Fireball.FIREBALL_STATE.COIN;
		Anim.SetTrigger("coin");
		ResetWearOff();
		ResetDirection();

	}

	public void MakeNormal()
	{
		Reset();
		State = Fireball.FIREBALL_STATE.NORMAL;
		Anim.SetTrigger("fireball");
		ResetWearOff();
		ResetDirection();

	}

	public void MakePoison()
	{
		Reset();
		State = Fireball.FIREBALL_STATE.POISON;
		// The poison trigger depends on the side the fireball comes from: top and bottom have
		// their own triggers, and left and right share "poison".
		if (GetSpawnerPosition() == Spawner.POSSIBLE_SIDES.BOTTOM) {
			Anim.SetTrigger ("poison_bottom");
		} else if (GetSpawnerPosition() == Spawner.POSSIBLE_SIDES.TOP) {
			Anim.SetTrigger ("poison_top");
		} else {
			Anim.SetTrigger("poison");
		}
		ResetWearOff();
		ResetDirection();
	}

	// Update is called once per frame
	void Update () {
		// Runs once after each Reset: it repeats the trigger for the current State, clears the
		// flag and restores full alpha.
		if (resetting)
		{
			if (State == Fireball.FIREBALL_STATE.COIN)
			{
				Anim.SetTrigger("coin");
			}
			else if (State == Fireball.FIREBALL_STATE.POISON)
			{
				if (GetSpawnerPosition() == Spawner.POSSIBLE_SIDES.BOTTOM)
				{
					Anim.SetTrigger("poison_bottom");
				}
				else if (GetSpawnerPosition() == Spawner.POSSIBLE_SIDES.TOP)
				{
					Anim.SetTrigger("poison_top");
				}
				else
				{
					Anim.SetTrigger("poison");
				}
			}
			else
			{
				Anim.SetTrigger("fireball");
			}

			resetting = false;
			sr.material.color = new Color(sr.material.color.r, sr.material.color.g, sr.material.color.b, 1f);
		}
		else if (!isWearingOff)
		{
			if (sr.material.color.a < 1f)
			{
				sr.material.color = new Color(sr.material.color.r, sr.material.color.g, sr.material.color.b, 1f);
			}
		}

		transform.position += direction * speed * Time.deltaTime;
		// Ties depth to height, z = y / 3; for example, y = 300 gives z = 100.
		transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.y / 3);

		// Alpha moves 0.2 per frame, not per second, so the sprite fades from 1 to 0 in five
		// frames while the child sprite gains the same amount, then the direction flips.
		if (isWearingOff)
		{
			SpriteRenderer aux = transform.GetChild(0).GetComponent<SpriteRenderer>();

			if (isWearingOffEffectIncreasing)
			{
				sr.material.color = new Color(sr.material.color.r, sr.material.color.g, sr.material.color.b, sr.material.color.a - 0.2f);
				aux.material.color = new Color(aux.material.color.r, aux.material.color.g, aux.material.color.b, aux.material.color.a + 0.2f);
				if (sr.material.color.a <= 0) { isWearingOffEffectIncreasing = false; }
			} 
			else
			{
				sr.material.color = new Color(sr.material.color.r, sr.material.color.g, sr.material.color.b, sr.material.color.a + 0.2f);
				aux.material.color = new Color(aux.material.color.r, aux.material.color.g, aux.material.color.b, aux.material.color.a - 0.2f);
				if (sr.material.color.a >= 1) { isWearingOffEffectIncreasing = true; }
			}
		}
	}

	public void WearOffEffect()
	{
		SpriteRenderer mySprite = transform.GetChild(0).GetComponent<SpriteRenderer>();


		mySprite.material.color = new Color(mySprite.material.color.r, mySprite.material.color.g, mySprite.material.color.b, 0f);
		AdditionalAnim.GetComponent<Animator>().SetTrigger("fireball");
		AdditionalAnim.gameObject.SetActive(true);

		isWearingOff = true;
		isWearingOffEffectIncreasing = true;
	}

	private void ResetWearOff()
	{
		isWearingOff = false;
		AdditionalAnim.gameObject.SetActive(false);
		SpriteRenderer mySprite = transform.GetComponent<SpriteRenderer>();
		mySprite.material.color = new Color(mySprite.material.color.r, mySprite.material.color.g, mySprite.material.color.b, 1);
	}

	/// <summary>
	/// Uses exact float comparisons, so only unit axis directions match. A movement of x = -1 means
	/// it came from the right. Any other vector, including a zero vector, falls through to BOTTOM.
	/// </summary>
	private Spawner.POSSIBLE_SIDES GetSpawnerPosition()
	{
		if (direction.x == -1)
		{
			return Spawner.POSSIBLE_SIDES.RIGHT;
		} 
		else if (direction.x == 1)
		{
			return Spawner.POSSIBLE_SIDES.LEFT;
		} 
		else if (direction.y == -1)
		{
			return Spawner.POSSIBLE_SIDES.TOP;
		} 
		else
		{
			return Spawner.POSSIBLE_SIDES.BOTTOM;

		}
	}

	/// <summary>
	/// Non-poison sprites are rotated to face their travel direction (90 from the top, 270 from the
	/// bottom). Poison stays unrotated because it has dedicated top and bottom triggers. A
	/// direction that matches no branch leaves the orientation unchanged.
	/// </summary>
	private void ResetDirection()
	{
		if (direction.x == -1) //from right
		{
			transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y);
			transform.eulerAngles = new Vector3(0, 0, 0);
		}
		else if (direction.x == 1) //from left
		{
			transform.eulerAngles = new Vector3(180, 0, 180);
		}
		else if (direction.y == -1) //from top
		{
			if (State == Fireball.FIREBALL_STATE.POISON)
			{
				transform.eulerAngles = new Vector3(0, 0, 0);
			}
			else
			{
				transform.eulerAngles = new Vector3(0, 0, 90);
			}
		}
		else if (direction.y == 1) //from bottom
		{
			if (State == Fireball.FIREBALL_STATE.POISON)
			{
				transform.eulerAngles = new Vector3(0, 0, 0);
			}
			else
			{
				transform.eulerAngles = new Vector3(0, 0, 270);
			}
		}
	}

	/// <summary>
	/// A wall or the player always removes the fireball. A coin awards 1 coin. Any other state
	/// counts as a hit only when the player is not invincible.
	/// </summary>
	private void OnTriggerEnter2D(Collider2D c)
	{
		if (c.tag == "TempleWall")
		{
			EndlessDodge.Instance.RemoveFireball(this, true);
		}
		else if (c.gameObject.GetComponent<DodgerPlayer>() != null)
		{
			if (State == FIREBALL_STATE.COIN)
			{
				EndlessDodge.Instance.AwardCoin(1);
				EndlessDodge.Instance.RemoveFireball(this, true);
			}
			else
			{
				EndlessDodge.Instance.RemoveFireball(this, true);

				if (!c.gameObject.GetComponent<DodgerPlayer>().IsInvincible)
				{
					EndlessDodge.Instance.DodgeCollided();
				}
			}
		}
	}
		
	public enum FIREBALL_STATE
	{
		NORMAL, POISON, COIN
	}
}

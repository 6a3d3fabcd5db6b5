/*
 * Spawns and retires the timed objects on the 3x3 board: stars, one pickup at a time, the portal
 * in the universal mode, and the map hazards (forest lava pit, jungle ivy, stadium football).
 * Update runs only while a game is active, advances a timer per feature and, when one is due, asks
 * PutOnFreeSquare for a square, which records the object in usedSquares. That dictionary is the
 * shared record of held squares, so every removal method deletes the object's entry or its square
 * stays blocked. Other code can end objects early through the public Remove and Explode methods.
 */
using System.Collections.Generic;
using UnityEngine;

public class PickupsManager : MonoBehaviour
{
	private const float PICKUP_INTERVAL = 8f;          // Time between two pickups
	private const float PICKUP_DURATION = 6f;          // Time a pickup stays on the board
	private const float CHARMER_PICKUP_DURATION = 9f;  // Time a good pickup stays with CHARMER
	private const float PICKUP_BLINK_TIME = 2f;        // A pickup blinks for this long before it goes
	/// <summary>
	/// Compared with Random.Range(0, 100), which yields 0 to 99, so 70 of the 100 values give a
	/// good pickup.
	/// </summary>
	private const int GOOD_PICKUP_CHANCE = 70;         // Percent of good pickups
	private const int LUCKY_GOOD_PICKUP_CHANCE = 90;   // Percent of good pickups with LUCKY
	private const float PORTAL_INTERVAL = 20f;
	private const float PORTAL_DURATION = 8f;
	private const float LAVA_INTERVAL = 6f;
	private const float LAVA_DURATION = 4f;
	private const float IVY_INTERVAL = 6f;
	private const float IVY_DURATION = 5f;
	private const float FOOTBALL_INTERVAL = 5f;

	public static PickupsManager Instance;

	public LandObject[] LandObjects;
	public LandObject LandObjectFootball;
	public GamePortal Portal;
	public ForestLava ForestLava;
	public Transform JungleIvy;

	public bool IsForestLavaOpen;
	public Vector2 currentSquareForestLavaOpen;
	public bool IsJungleIvyOpen;
	public Vector2 currentSquareJungleIvy;
	public bool isJungleIvyVenenosaOn;
	public bool IsFootballFlying;

	// Squares held by what is on the board
	private Dictionary<Object, Vector2> usedSquares = new Dictionary<Object, Vector2>();
	/// <summary>
	/// Set when a pickup is placed and cleared by RemoveLandObject; while it is set, Update counts
	/// down pickupLeft instead of pickupTimer.
	/// </summary>
	private LandObject currentPickup;
	/// <summary>
	/// Each Timer field counts up toward its interval while its object is off the board; each Left
	/// field counts down how long the object stays on.
	/// </summary>
	private float pickupTimer, pickupLeft, portalTimer, portalLeft, lavaTimer, lavaLeft, ivyTimer, ivyLeft, footballTimer;

	void Awake()
	{
		Instance = this;
	}

	void Update()
	{
		EndlessDodge game = EndlessDodge.Instance;
		// Nothing advances while the game is missing, not started, over or warping, so all timers
		// pause rather than catch up.
		if (game == null || !game.gameStarted || game.isGameOver || game.isWarping)
		{
			return;
		}

		float dt = Time.deltaTime;

		// Stars
		LandObject star = GetLandObject(LandObject.LAND_OBJECT_TYPE.STAR);
		// PutOnFreeSquare comes last because it reserves a square as a side effect; the &&
		// short-circuit keeps it from running unless a star is due and not already placed.
		if (!usedSquares.ContainsKey(star) && game.levelDifficulty.GetNextStarToSpawn(game.timer) > game.CurrentlyWonStars && PutOnFreeSquare(star, out Vector2 square))
		{
			star.StepAtPosition(game.GetRealPosFromSquarePos(square));
			if (PDSaveManager.showedTutorialStars < 1)
			{
				PopupUI.Instance.ShowMessage(PopupUI.MessageType.TUTORIAL_STARS, PopupUI.MessageType.NO_MESSAGE);
			}
		}

		// Pickups, one at a time
		if (currentPickup == null)
		{
			// pickupTimer is zeroed at each spawn attempt and counts only while no pickup is held,
			// so the next pickup comes 8 s after the last one left the board.
			pickupTimer += dt;
			if (pickupTimer >= PICKUP_INTERVAL)
			{
				pickupTimer = 0;
				// With LUCKY the threshold is 90 instead of 70.
				bool good = Random.Range(0, 100) < (PowerupsController.Instance.HasPowerup(PowerupsController.POWERUPS.LUCKY) ? LUCKY_GOOD_PICKUP_CHANCE : GOOD_PICKUP_CHANCE);
				LandObject pickup = GetLandObject(ChoosePickup(good, game));
				// If no square is free the attempt is lost: pickupTimer is already 0, so the next
				// try waits a full interval.
				if (PutOnFreeSquare(pickup, out square))
				{
					currentPickup = pickup;
					// CHARMER lengthens only good pickups, to 9 s; bad ones keep 6 s.
					pickupLeft = good && PowerupsController.Instance.HasPowerup(PowerupsController.POWERUPS.CHARMER) ? CHARMER_PICKUP_DURATION : PICKUP_DURATION;
					pickup.StepAtPosition(game.GetRealPosFromSquarePos(square));
				}
			}
		}
		else
		{
			pickupLeft -= dt;
			if (pickupLeft <= 0)
			{
				RemoveLandObject(currentPickup.Type);
			}
			else if (pickupLeft <= PICKUP_BLINK_TIME && pickupLeft + dt > PICKUP_BLINK_TIME)
			{
				// Fires only on the frame that crosses the 2 s mark: from 2.01 with dt 0.02,
				// pickupLeft becomes 1.99 and 1.99 + 0.02 = 2.01 > 2, so Blink runs once.
				currentPickup.Blink();
			}
		}

		// The portal, in the universal mode only
		if (PDSaveManager.IsPlayingEndless)
		{
			if (!usedSquares.ContainsKey(Portal))
			{
				portalTimer += dt;
				// The timer is not reset when no square is free, so a due portal retries every
				// frame until a square opens.
				if (portalTimer >= PORTAL_INTERVAL && PutOnFreeSquare(Portal, out square))
				{
					portalTimer = 0;
					portalLeft = PORTAL_DURATION;
					Portal.transform.position = game.GetRealPosFromSquarePos(square);
					Portal.gameObject.SetActive(true);
					Portal.GetComponent<Animator>().SetTrigger("show");
				}
			}
			else if ((portalLeft -= dt) <= 0)
			{
				// The compound assignment in the condition counts portalLeft down and tests it in
				// one step.
				RemovePortal();
			}
		}

		MapController.MAP_NAME map = MapController.Instance.CurrentMap;

		// FOREST: the lava pit
		if (map == MapController.MAP_NAME.FOREST)
		{
			if (!usedSquares.ContainsKey(ForestLava))
			{
				lavaTimer += dt;
				// A new pit also needs IsForestLavaOpen to be false; CloseForestLava frees the
				// square but leaves that flag as it is.
				if (lavaTimer >= LAVA_INTERVAL && !IsForestLavaOpen && PutOnFreeSquare(ForestLava, out square))
				{
					lavaTimer = 0;
					lavaLeft = LAVA_DURATION;
					currentSquareForestLavaOpen = square;
					ForestLava.transform.position = game.GetRealPosFromSquarePos(currentSquareForestLavaOpen);
					IsForestLavaOpen = true;
					ForestLava.OpenPit();
				}
			}
			else if ((lavaLeft -= dt) <= 0)
			{
				CloseForestLava();
			}
		}

		// JUNGLE: the ivy
		if (map == MapController.MAP_NAME.JUNGLE)
		{
			if (!usedSquares.ContainsKey(JungleIvy))
			{
				ivyTimer += dt;
				if (ivyTimer >= IVY_INTERVAL && PutOnFreeSquare(JungleIvy, out square))
				{
					ivyTimer = 0;
					ivyLeft = IVY_DURATION;
					currentSquareJungleIvy = square;
					// Random.Range(0, 2) returns 0 or 1, so half of the ivies are the poisonous
					// kind, which picks the animator trigger below.
					isJungleIvyVenenosaOn = Random.Range(0, 2) == 0;
					JungleIvy.position = game.GetRealPosFromSquarePos(currentSquareJungleIvy);
					JungleIvy.gameObject.SetActive(true);
					JungleIvy.GetComponent<Animator>().SetTrigger(isJungleIvyVenenosaOn ? "grow_poison" : "grow");
					IsJungleIvyOpen = true;
					SoundController.Instance.PlayEffect(SoundController.Instance.snd_ivy_grow, 1f, 1f);
				}
			}
			else if ((ivyLeft -= dt) <= 0)
			{
				RemoveJungleIvy();
			}
		}

		// STADIUM: the football
		if (map == MapController.MAP_NAME.STADIUM && !IsFootballFlying && !usedSquares.ContainsKey(LandObjectFootball))
		{
			// Counts only while no football is on the board or flying; RemoveLandObject clears
			// IsFootballFlying so counting can resume.
			footballTimer += dt;
			if (footballTimer >= FOOTBALL_INTERVAL && PutOnFreeSquare(LandObjectFootball, out square))
			{
				footballTimer = 0;
				LandObjectFootball.StepAtPosition(game.GetRealPosFromSquarePos(square));
			}
		}
	}

	private LandObject.LAND_OBJECT_TYPE ChoosePickup(bool good, EndlessDodge game)
	{
		if (!good)
		{
			// A bad pickup is POISON_SHROOM or COLD with equal chance.
			return Random.Range(0, 2) == 0 ? LandObject.LAND_OBJECT_TYPE.POISON_SHROOM : LandObject.LAND_OBJECT_TYPE.COLD;
		}
		List<LandObject.LAND_OBJECT_TYPE> goodOnes = new List<LandObject.LAND_OBJECT_TYPE> { LandObject.LAND_OBJECT_TYPE.GOLD_SHROOM, LandObject.LAND_OBJECT_TYPE.SHIELD, LandObject.LAND_OBJECT_TYPE.CHEST, LandObject.LAND_OBJECT_TYPE.BOOST };
		// HEART is offered only while a life is missing, making each good type 1 in 5 then and 1
		// in 4 otherwise.
		if (game.CharacterCurrentLives < game.CharacterTotalLives)
		{
			goodOnes.Add(LandObject.LAND_OBJECT_TYPE.HEART);
		}
		return goodOnes[Random.Range(0, goodOnes.Count)];
	}

	// Holds a free square for the object: never the character's, never one that another object holds
	private bool PutOnFreeSquare(Object o, out Vector2 square)
	{
		// Scans squares (1,1) to (3,3), skipping the character's square and any square in
		// usedSquares; with the character on one square and two others held, six candidates remain
		// and one is picked at random.
		List<Vector2> free = new List<Vector2>();
		for (int x = 1; x <= 3; x++)
		{
			for (int y = 1; y <= 3; y++)
			{
				Vector2 candidate = new Vector2(x, y);
				if (candidate != EndlessDodge.Instance.currentSquare && !usedSquares.ContainsValue(candidate))
				{
					free.Add(candidate);
				}
			}
		}
		// On a full board nothing is reserved and the zero vector goes out, which callers ignore
		// because they test the result.
		if (free.Count == 0)
		{
			square = Vector2.zero;
			return false;
		}
		square = free[Random.Range(0, free.Count)];
		// The indexer overwrites any square this object already held, so an object never holds
		// two.
		usedSquares[o] = square;
		return true;
	}

	private LandObject GetLandObject(LandObject.LAND_OBJECT_TYPE type)
	{
		// Returns the first entry of that type, or null when none has it.
		foreach (LandObject lo in LandObjects)
		{
			if (lo.Type == type)
			{
				return lo;
			}
		}
		return null;
	}

	public void RemoveLandObject(LandObject.LAND_OBJECT_TYPE type)
	{
		LandObject lo = GetLandObject(type);
		lo.Dissapear();
		// Freeing the square and clearing currentPickup lets the pickup interval start counting
		// again.
		usedSquares.Remove(lo);
		if (lo == currentPickup)
		{
			currentPickup = null;
		}
		if (type == LandObject.LAND_OBJECT_TYPE.FOOTBALL)
		{
			IsFootballFlying = false;
		}
	}

	public void RemoveAllPickups()
	{
		// Walks the LandObjects array rather than usedSquares, so removing dictionary entries
		// inside the loop does not disturb the enumeration.
		foreach (LandObject lo in LandObjects)
		{
			if (usedSquares.ContainsKey(lo))
			{
				RemoveLandObject(lo.Type);
			}
		}
		if (usedSquares.ContainsKey(ForestLava))
		{
			CloseForestLava();
		}
		// The ivy is hidden whether or not it is out.
		RemoveJungleIvy();
	}

	public void RemovePortal()
	{
		// portalTimer was zeroed at spawn, so the next portal comes a full interval after this.
		usedSquares.Remove(Portal);
		Portal.gameObject.SetActive(false);
	}

	public void ExplodeJungleIvy()
	{
		// Unlike RemoveJungleIvy, the object stays active so the explode animation can play;
		// freeing the square ends Update's countdown for it.
		JungleIvy.GetComponent<Animator>().SetTrigger("explode");
		IsJungleIvyOpen = false;
		usedSquares.Remove(JungleIvy);
	}

	private void RemoveJungleIvy()
	{
		IsJungleIvyOpen = false;
		usedSquares.Remove(JungleIvy);
		JungleIvy.gameObject.SetActive(false);
	}

	private void CloseForestLava()
	{
		usedSquares.Remove(ForestLava);
		ForestLava.ClosePit();
	}
}

using UnityEngine;
using UnityEngine.UI;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System;
using System.Collections.Generic;
using System.Collections;

/// Main class responsible to control the entire game.
public class EndlessDodge : MonoBehaviour
{
    /// <summary>
    /// List of directions character can take.
    /// </summary>
    enum MOVE_DIRECTION { LEFT, RIGHT, UP, DOWN };  // directions be possible to move character
    /// <summary>
    /// Speed character is moved.
    /// </summary>
    public const float MOVE_SPEED = 0.3f;             // move speed between plataforms
    /// <summary>
    /// Singleton class.
    /// </summary>
    public static EndlessDodge Instance;       /// Singleton instance
    /// <summary>
    /// Regular spawners manager class.
    /// </summary>
    public Spawner[] availableSpawners;        /// Spawner components stored (set by inspector)
    /// <summary>
    /// total time character is alive.
    /// </summary>
    public float timer;                              // Time character survived since game start
    /// <summary>
    /// Time after next game difficulty level (each level= more enemies).
    /// </summary>
    public float timer_difficulty_level;             // time before difficulty increases

    /// <summary>
    /// Flag to signal if char died.
    /// </summary>
    public bool isGameOver = false;            // Flag to check if stage is over or not
    /// <summary>
    /// GO object that has reference to all spawned enemies.
    /// </summary>
    public GameObject activeHolder;            // Dodge missiles are created as children to this, for better organization
    /// <summary>
    /// Object pool for missiles.
    /// </summary>
    public DodgerPool pool_missiles;           // Dodge missiles are pre-loaded and only activated ince needed
    /// <summary>
    /// Object pool for got objects animation.
    /// </summary>
    public DodgerPool pool_got_object;           // Got objects (coins or hearts) are pre-loaded and only activated when needed
    /// <summary>
    /// Object pool for fireballs exploding animation.
    /// </summary>
    public DodgerPool pool_aduken_explosions;           // Fireballs explostions are pre-loaded and only activated when needed
    /// <summary>
    /// Target character position (mlove animation end position).
    /// </summary>
    public Vector3 playerFinalPosition;              // Where character is going to after planned move
    /// <summary>
    /// Tracks current square in the grid (2,2 is center).
    /// </summary>
    public Vector2 currentSquare = new Vector2(2, 2);// Square (0=gone 2=center 4=last) that character is in
    /// <summary>
    /// Tracks previous square in the grid (used by football if thrown).
    /// </summary>
    public Vector2 CharacterPreviousSquare = new Vector2(2, 2);// Previous square (0=gone 2=center 4=last) that character was in
    /// <summary>
    /// List of all missiles currently active.
    /// </summary>
    public List<GameObject> dodgers = new List<GameObject>();// Store all active fireballs

    public RenderTexture rTexture;

    public bool isWarping = false;	// Flag to check if character is warping through a portal
    /// <summary>
    /// Map that game will warp to in next frame.
    /// </summary>
    public MapController.MAP_NAME nextWarpMap;

    /// <summary>
    /// Pixelate value.
    /// </summary>
    public float warpEffectValue = 0;          // Value to be used on shader to perform pixelization
    /// <summary>
    /// Blend between pixelization, time related.
    /// </summary>
    public float warpEffectBlend;              // Value to be used on shader to perform pixelization
    /// <summary>
    /// Flag to check if pixelization is incrising or not.
    /// </summary>
    public bool warpEffectBlendForward;        // Flag to check which direction pixelization fade is going
    /// <summary>
    /// Warp time to be remaining.
    /// </summary>
    public float warpRemainTimer = 1.4f;      // Timer to know how long until character is fully out of the portal
    /// <summary>
    /// Handles difficulty level time, frequency of new spawns, and what sides new spawns can be created.
    /// </summary>
    public LevelDifficulty levelDifficulty = new LevelDifficulty();

    public bool canMoveCosIsIdle = true;                    // Controls if character is allowed to be move
    /// <summary>
    /// Flag to check if player can still continue after death.
    /// </summary>
    public bool canContinue = true;
    /// <summary>
    /// frequency control to spawn new fireballs.
    /// </summary>
    private float spawnTimer = 0;              // Interval between fireballs spawn
    /// <summary>
    /// frequency control to spawn new non fireballs.
    /// </summary>
    private float spawnMiscEffectTimer = 0;    // Interval between fireballs spawn

    /// <summary>
    /// UI object that shows continue timer.
    /// </summary>
    public Text continueTimer;                 // Reference to UIText object that holds the continue counter (on game over screen)
    public bool showContinueTimer = false;                  // Flag that controls if continue countdown is running
    public float shakeAmount;                  // Strength of the screen shake
    /// <summary>
    /// Camera container. used for camera shake effect.
    /// </summary>
    public GameObject CamerasContainer;                  // Camera that should be show in normal gameplay
    /// <summary>
    /// Flag to signal if we should shake the screen.
    /// </summary>
    private bool ShakeScreen = false;          // Flag to check if should shake screen or not
    /// <summary>
    /// Character pocket to receive the gotObjects animation.
    /// </summary>
    public Transform Pocket;                   // Transform on right lower corner, gotobject animation should go therer
    /// <summary>
    /// flag to check if char got gold mushroom or not.
    /// </summary>
    public bool gotMushroom = false;           // Flag that controls if player is protected from fireball explosion
    /// <summary>
    /// flag to check if char got star or not.
    /// </summary>
    public bool gotStar = false;               // Flag that controls if player is protected from every attack
    /// <summary>
    /// flag to check if char got cold potion or not.
    /// </summary>
    public bool gotCold = false;               // Flag that controls if player is still or not
    /// <summary>
    /// flag to check if char got poison mushroom or not.
    /// </summary>
    public bool gotPoison = false;             // Flag that controls if player makes fireball explode or not 
    /// <summary>
    /// flag to check if char got speed boots or not.
    /// </summary>
    public bool gotBoost = false;              // Flag that controls if player makes dodge speed slower

    private int cofreCoinAwarded;                  // Temp int counter to generate animations 1 by 1 to avoid overlap

    private float timer_continue;                  // Counter for continue countdown
    public int CurrentlyWonStars = 0;             // Controls stars earned in current run
    /// <summary>
    /// Shield object thats set as child of char.
    /// </summary>
    public Transform Shield;      // Reference to shield prefab inside char container
    /// <summary>
    /// Flag to check if tutorial was performed.
    /// </summary>
    private bool showedTutorial = false;           // Flag to control if tutorial was performed after showing popup
    /// <summary>
    /// Flag to check game has started.
    /// </summary>
    public bool gameStarted = false;           // Flag to check game has started
    /// <summary>
    /// Flag to check gold mushroom is ending or not.
    /// </summary>
    public bool IsGoldMushroomFadingOut = false;       // Flag that controls if gold mushroom has ended or not

    /// <summary>
    /// amount of hearts char should have.
    /// </summary>
    public int CharacterTotalLives;            // Total Lives char can have
    /// <summary>
    /// Current char lives.
    /// </summary>
    public int CharacterCurrentLives;          // Current Lives char have

    /// <summary>
    /// Flag to float coins.
    /// </summary>
    private bool EvenCoinReceivedForGreedPowerup = false;  // Flag to control every 2 coins receive via greed powerup

    /// <summary>
    /// Fairies jump puff effect object.
    /// </summary>
    public Transform CharacterJumpPuff;            // jump parts effect to show upon char jump

    /// <summary>
    /// Timer to control power up.
    /// </summary>
    private float powerup_KNIGHT_timer = 0;        // Timer to control power
    /// <summary>
    /// Timer to control power up.
    /// </summary>
    private float powerup_LEPRACHEAUN_timer = 0;   // Timer to control power
    /// <summary>
    /// Timer to control power up.
    /// </summary>
    private float powerup_REGENERATION_timer = 0;  // Timer to control power

    private bool IsDeathByLava = false;          // Flag to check if death was lava or not
    /// <summary>
    /// object that shows death by lava animation.
    /// </summary>
    public Transform DeathByLavaAnim;            // Anim that shows up when death animation was lava

    /// <summary>
    /// flag to signal char got ice and no hits powerup.
    /// </summary>
    private int iceKingCounter = 0;              // Flag to check if we should unlock achievement

    /// <summary>
    /// Flag to signal an UI action is in progress (allow modal + menu + UI action only).
    /// </summary>
    public bool ProcessingUIAction = false;        // Flag to check if it's UI action in progress or not

    /// <summary>
    /// Flag to check if char has been hit by a squid.
    /// </summary>
    private bool wasHitByKrakenAtLeastOnce = false; // Flag to check if char has been hit by a squid
    private float timerStart = 0;                   // Time the timer started at (a powerup can start it later than zero)

    private int touchdowns = 0;                    // Counter to update achievements

    private void Awake()
    {
        if (Instance == null)
		{
            Instance = this;
		}
        HOTween.Init();
    }

    private void OnEnable()
    {
        EventManager.StartListening("VideoAdCompleted", OnVideoContinueComplete);            // Register to ad succeeded process. If continue, unpause the game
        EventManager.StartListening("NoLongerInvinsible", NoLongerInvinsibleHandler);        // To check device for ivies if char is not protected
    }

    private void OnDisable()
    {
        EventManager.StopListening("VideoAdCompleted", OnVideoContinueComplete);
        EventManager.StopListening("NoLongerInvinsible", NoLongerInvinsibleHandler);
    }

    private void SetupCharPosition()
	{
        CharacterControl.Instance.CurrentCharacter.StepAtPosition(Vector3.zero);
        currentSquare = new Vector2(2, 2);

        if(CharacterControl.Instance.CurrentCharacter != null)
            CharacterControl.Instance.CurrentCharacter.GetComponent<BoxCollider2D>().enabled = true;
	}

    /// <summary>
    /// Game awake. Lot of init code.
    /// </summary>
    void Start()
    {
        activeHolder = new GameObject("ActiveHolder");

        SetupCharPosition();

        // handle hearts
        if (PowerupsController.Instance.HasPowerup(PowerupsController.POWERUPS.TOUGHNESS))
		{
            CharacterTotalLives = 4;
        }
        else
		{
            CharacterTotalLives = 3;
        }
        CharacterCurrentLives = CharacterTotalLives;

        PixelDodgeManager.Instance.gameUI.SetUpUI();

        EventTracker.Load();
        EventTracker.ResetGameStats();
        levelDifficulty.Reset();
    }

    /// <summary>
    /// Character died because of lava.
    /// </summary>
    public void DeathByLava()
	{
        if(!isWarping && !IsDeathByLava)
        {
            IsDeathByLava = true;
            CharacterWasHit(true);

            DeathByLavaAnim.position = new Vector3(CharacterControl.Instance.CurrentCharacter.transform.position.x,
                                                    CharacterControl.Instance.CurrentCharacter.transform.position.y + 107,
                                                    0);

            DeathByLavaAnim.gameObject.SetActive(true);

            Invoke("DeactivateDeathByLava", 2f);
        }
    }

    /// <summary>
    /// Turn off lava animation.
    /// </summary>
    private void DeactivateDeathByLava()
	{
        DeathByLavaAnim.gameObject.SetActive(false);
    }

    /// <summary>
    /// Tutorial was shown. Game started.
    /// </summary>
    public void OnTutorialContinue()
	{
        EventManager.TriggerEvent("PDGameStarted", null);
        gameStarted = true;
	}

    /// <summary>
    /// Laser hit the character. Kills it unless star powerup is active.
    /// </summary>
    public void AwardLaser()
    {
        if (!gotStar && !isWarping)
        {
            CharacterWasHit(true);
        }
    }

    /// <summary>
    /// Char was hit. Lose hearts.
    /// </summary>
    /// <param name="autoKill"></param>
    private void CharacterWasHit(bool autoKill = false)
    {
        if (!isGameOver)
        {
            int heartLost = 1;

            if (autoKill)
            {
                heartLost = CharacterCurrentLives;
            }

            CharacterCurrentLives -= heartLost;
            iceKingCounter++;

            ShakeScreen = true;
            Invoke("ResetShake", 0.1f);

            EventManager.TriggerEvent("PDHeartLost", new PDGameHeartEvent { count = heartLost });

            if (CharacterCurrentLives <= 0)
            {
                GameOver();
            }
            else
            {
                CharacterControl.Instance.CurrentCharacter.AnimateHit();
                SoundController.Instance.PlayEffect(SoundController.Instance.snd_hit, 0.5f, 1f);

                CharacterControl.Instance.CurrentCharacter.MakeInvincible();

                Invoke("DisableInvincibility", PowerupsController.Instance.HasPowerup(PowerupsController.POWERUPS.MEDIC) ? 3f : 1.5f);
            }
        }
    }

    private void DisableInvincibility()
    {
        CharacterControl.Instance.CurrentCharacter.DisableInvincible();
    }

    /// <summary>
    /// Fireball explosion effect.
    /// </summary>
    /// <param name="fireball"></param>
    /// <param name="hitShield"></param>
    /// <param name="state"></param>
    public void ShowFireballExplosion(Fireball fireball, bool hitShield, Fireball.FIREBALL_STATE state)
    {
        GameObject explosion = pool_aduken_explosions.Dequeue();
        explosion.SetActive(true);

        if (state == Fireball.FIREBALL_STATE.COIN)
        {
            explosion.GetComponent<Animator>().SetTrigger("coin");
        }
        else if (state == Fireball.FIREBALL_STATE.POISON)
        {
            explosion.GetComponent<Animator>().SetTrigger("poison");
        }
        else if (hitShield)
        {
            explosion.GetComponent<Animator>().SetTrigger("shield");
        }
        else
        {
            explosion.GetComponent<Animator>().SetTrigger("normal");
        }

        explosion.transform.position = fireball.transform.position;
        explosion.transform.parent = activeHolder.transform;

        StartCoroutine(RequeueAdukenExplodeAnim(explosion, 1f));
    }

    /// <summary>
    /// Fireball explosion effect.
    /// </summary>
    /// <param name="explosion"></param>
    /// <param name="delayTime"></param>
    /// <returns></returns>
    IEnumerator RequeueAdukenExplodeAnim(GameObject explosion, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);

        pool_aduken_explosions.Enqueue(explosion);
    }

    /// <summary>
    /// Coin animated pickup.
    /// </summary>
    /// <param name="count"></param>
    public void AwardCoin(int count)
    {
        if (!isWarping)
        {
            GameObject goGotObject = pool_got_object.Dequeue();
            goGotObject.GetComponent<GotObject>().MakeCoin();
            goGotObject.transform.parent = activeHolder.transform;
            goGotObject.transform.position = CharacterControl.Instance.CurrentCharacter.transform.position;
            goGotObject.SetActive(true);

            TweenParms parms = new TweenParms().
                                    Prop("position", Pocket.position).
                                    OnComplete(GoToPocketAnimateEndMushroom, new object[] { goGotObject, 1 });

            HOTween.To(goGotObject.transform, MOVE_SPEED, parms);
        }
    }

    /// <summary>
    /// Coin reached character pocket.
    /// </summary>
    /// <param name="data"></param>
    private void GoToPocketAnimateEndCofre(TweenEvent data)
    {
        pool_got_object.Enqueue(data.parms[0] as GameObject);
        SoundController.Instance.PlayEffect(SoundController.Instance.snd_coin, 1f, 1f);
        GotCoinEvent("COFRE");
    }

    /// <summary>
    /// Coin reached character pocket.
    /// </summary>
    /// <param name="data"></param>
    private void GoToPocketAnimateEndGoalPrice(TweenEvent data)
    {
        pool_got_object.Enqueue(data.parms[0] as GameObject);
        SoundController.Instance.PlayEffect(SoundController.Instance.snd_coin, 1f, 1f);
        GotCoinEvent("GOAL");
    }

    /// <summary>
    /// Coin reached character pocket.
    /// </summary>
    /// <param name="data"></param>
    private void GoToPocketAnimateEndGoldDiggerPrice(TweenEvent data)
    {
        pool_got_object.Enqueue(data.parms[0] as GameObject);
        SoundController.Instance.PlayEffect(SoundController.Instance.snd_coin, 1f, 1f);
        GotCoinEvent("GOLDDIGGER");
    }

    /// <summary>
    /// Coin reached character pocket.
    /// </summary>
    /// <param name="data"></param>
    private void GoToPocketAnimateEndMushroom(TweenEvent data)
    {
        pool_got_object.Enqueue(data.parms[0] as GameObject);
        SoundController.Instance.PlayEffect(SoundController.Instance.snd_coin, 1f, 1f);
        GotCoinEvent("MUSHROOM");
    }

    /// <summary>
    /// Awards char extra life.
    /// </summary>
    /// <param name="pickedup"></param>
    public void AwardHeart(bool pickedup)
    {
        if (!isWarping && CharacterCurrentLives < CharacterTotalLives)
        {
            GameObject goGotObject = pool_got_object.Dequeue();
            goGotObject.GetComponent<GotObject>().MakeHeart();
            goGotObject.transform.parent = activeHolder.transform;
            goGotObject.transform.position = CharacterControl.Instance.CurrentCharacter.transform.position;
            goGotObject.SetActive(true);

            TweenParms parms = new TweenParms().
                                    Prop("position", new Vector3(344, 867, 0)).	// heart position
                                    OnComplete(GoToHeartPocketAnimateEnd, new object[] { goGotObject });

            HOTween.To(goGotObject.transform, MOVE_SPEED, parms);
            CharacterCurrentLives++;

            if (pickedup && PowerupsController.Instance.HasPowerup(PowerupsController.POWERUPS.GOLD_DIGGER))
            {
                StartCoroutine(AwardGoldDiggerPrice());
            }

            PickupsManager.Instance.RemoveLandObject(LandObject.LAND_OBJECT_TYPE.HEART);
            SoundController.Instance.PlayEffect(SoundController.Instance.snd_pickup_heart, 1f, 1f);

            EventManager.TriggerEvent("PDHeartReceived", new PDGameHeartEvent { count = 1 });
            EventManager.TriggerEvent("MissionHeartReceived", new PDGameCoinEvent { amount = 1, source = ""}); // Mission check
        }
    }

    /// <summary>
    /// Heart reached character pocket.
    /// </summary>
    /// <param name="data"></param>
    private void GoToHeartPocketAnimateEnd(TweenEvent data)
    {
        pool_got_object.Enqueue(data.parms[0] as GameObject);
    }

    /// <summary>
    /// Ggold mushroom pickup.
    /// </summary>
	public void AwardGoldMushroom()
    {
        if (!isWarping)
        {
            gotMushroom = true;
            IsGoldMushroomFadingOut = false;

            PickupsManager.Instance.RemoveLandObject(LandObject.LAND_OBJECT_TYPE.GOLD_SHROOM);
            if (gotPoison)
            {
                endPoisonEffect(false);
            }

            SoundController.Instance.PlayEffect(SoundController.Instance.snd_pickup_gold_mushroom, 1f, 1f);

            EventManager.TriggerEvent("MissionGoldShroomReceived", new PDGameCoinEvent { amount = 1, source = "" }); // Mission check

            for (int i = 0; i < dodgers.Count; i++)
            {
                dodgers[i].GetComponent<Fireball>().MakeCoin(false);    // Converts all fireballs to coins. This fireball will not continue to be a coin on WearOffEffect
            }

            Invoke("fadeoutStartMushroomEffect", 8f);
        }
    }

    /// <summary>
    /// Start wear off mushroom effect.
    /// </summary>
    private void fadeoutStartMushroomEffect()
    {
        if (gotMushroom)
        {
            Invoke("endMushroomEffect", 2f);
            IsGoldMushroomFadingOut = true;

            for (int i = 0; i < dodgers.Count; i++)
            {
                dodgers[i].GetComponent<Fireball>().WearOffEffect();
            }
        }
    }

    /// <summary>
    /// End mushroom effect.
    /// </summary>
    private void endMushroomEffect()
    {
        if (gotMushroom)
        {
            gotMushroom = false;
            IsGoldMushroomFadingOut = false;

            for (int i = 0; i < dodgers.Count; i++)
            {
                dodgers[i].GetComponent<Fireball>().MakeNormal();
            }
        }
    }

    /// <summary>
    /// Star pickup effect.
    /// </summary>
    public void AwardShield()
    {
        if(!isWarping)
        {
            gotStar = true;
            Invoke("fadeoutStartShieldEffect", 8);

            PickupsManager.Instance.RemoveLandObject(LandObject.LAND_OBJECT_TYPE.SHIELD);
            SoundController.Instance.PlayEffect(SoundController.Instance.snd_pickup_shield, 1f, 1f);

            // Make shield container a child of char
            Shield.parent = CharacterControl.Instance.CurrentCharacter.transform;

            if (CharacterControl.Instance.CurrentCharacter.Type == CharacterControl.CHARACTERS.FAIRY)
            {
                Shield.localPosition = new Vector3(0, 30, -1);
                Shield.localScale = Vector3.one * 6;
            }
            else if (CharacterControl.Instance.CurrentCharacter.Type == CharacterControl.CHARACTERS.TERMINATOR)
            {
                Shield.localPosition = new Vector3(0, 30, -1);
                Shield.localScale = new Vector3(6.6000004f, 6.6000004f, 1);
            }
            else {
                Shield.localPosition = new Vector3(0, 0, -1);
                Shield.localScale = Vector3.one * 6;
            }

            Shield.GetComponent<Animator>().SetBool("wearoff", false);
            Shield.gameObject.SetActive(true);

            EventManager.TriggerEvent("MissionShieldReceived", new PDGameCoinEvent { amount = 1, source = "" }); // Mission check
            EventManager.TriggerEvent("ShieldReceived", new GameEventArg()); // Mission check
        }
    }

    /// <summary>
    /// Start star wear off.
    /// </summary>
	private void fadeoutStartShieldEffect()
    {
        if (gotStar)
        {
            Invoke("endShieldEffect", 2f);
            Shield.GetComponent<Animator>().SetBool("wearoff", true);
        }
    }

    /// <summary>
    /// End star effect.
    /// </summary>
    private void endShieldEffect()
    {
        if (gotStar)
        {
            gotStar = false;
            Shield.gameObject.SetActive(false);

            // Bring shield container back to the root of the scene
            Shield.parent = this.transform.root;

            ForestLavaDeathManualCheck();
            JungleIvysManualCheck();
        }
    }

    /// <summary>
    /// Character is no longer invincible. Check for jungle ivy.
    /// </summary>
    /// <param name="evt"></param>
    private void NoLongerInvinsibleHandler(GameEventArg evt)
    {
        JungleIvysManualCheck();
    }

    /// <summary>
    /// Check for open lava on forest under the character.
    /// </summary>
    private void ForestLavaDeathManualCheck()
    {
        if (MapController.Instance.CurrentMap == MapController.MAP_NAME.FOREST &&
            !PowerupsController.Instance.HasPowerup(PowerupsController.POWERUPS.LEVITATION) &&
            PickupsManager.Instance.IsForestLavaOpen &&
            currentSquare == PickupsManager.Instance.currentSquareForestLavaOpen &&
            !gotStar)
        {
            Instance.DeathByLava();
        }
    }

    /// <summary>
    /// Check for ivy on jungle under the character.
    /// </summary>
    private void JungleIvysManualCheck()
    {
        if (MapController.Instance.CurrentMap == MapController.MAP_NAME.JUNGLE &&
            !PowerupsController.Instance.HasPowerup(PowerupsController.POWERUPS.LEVITATION) &&
            PickupsManager.Instance.IsJungleIvyOpen &&
            currentSquare == PickupsManager.Instance.currentSquareJungleIvy &&
            !gotStar &&
            !CharacterControl.Instance.CurrentCharacter.IsInvincible)
        {
            if (PickupsManager.Instance.isJungleIvyVenenosaOn)
            {
                AwardJunglePoisonIvy();
            }
            else
            {
                AwardJungleIvySpikes();
            }
        }
    }

    /// <summary>
    /// Cold pickup effect.
    /// </summary>
    public void AwardCold()
    {
        if (!isWarping && !PowerupsController.Instance.HasPowerup(PowerupsController.POWERUPS.DRAGONBLOOD) && !gotStar)
        {
            gotCold = true;
            iceKingCounter = 0;
            Invoke("endColdEffect", PowerupsController.Instance.HasPowerup(PowerupsController.POWERUPS.RESISTANCE) ? 1.5f : 2.5f);

            PickupsManager.Instance.RemoveLandObject(LandObject.LAND_OBJECT_TYPE.COLD);

            CharacterControl.Instance.CurrentCharacter.EnableColdEffect();

            SoundController.Instance.PlayEffect(SoundController.Instance.snd_pickup_cold, 1f, 1f);

            EventManager.TriggerEvent("MissionFreezeReceived", new PDGameCoinEvent { amount = 1, source = "" }); // Mission check
        }
    }

    /// <summary>
    /// End cold effect.
    /// </summary>
    private void endColdEffect()
    {
        if (gotCold)
        {
            gotCold = false;
            CharacterControl.Instance.CurrentCharacter.DeactivateColdEffect();

            // Frozen without being hit
            if (iceKingCounter == 0)
            {
                PDSaveManager.iceAndNoHits++;
                if (PDSaveManager.iceAndNoHits >= 2)
                {
#if UNITY_ANDROID
                    PlayServices.Instance.UnlockAchievement("ICE_KING_ACHIEVEMENT_ID");
#endif
                }
            }
        }
    }

    /// <summary>
    /// poison pickup effect.
    /// </summary>
	public void AwardPoisonMushroom()
    {
        if (!isWarping)
        {
            if (!PowerupsController.Instance.HasPowerup(PowerupsController.POWERUPS.UNDEAD))
            {
                gotPoison = true;

                Invoke("endPoisonEffectStart", PowerupsController.Instance.HasPowerup(PowerupsController.POWERUPS.RESISTANCE) ? 4f : 6f);

                if (gotMushroom)
                {
                    gotMushroom = false;
                    IsGoldMushroomFadingOut = false;
                }

                PickupsManager.Instance.RemoveLandObject(LandObject.LAND_OBJECT_TYPE.POISON_SHROOM);

                for (int i = 0; i < dodgers.Count; i++)
                {
                    dodgers[i].GetComponent<Fireball>().MakePoison(); // Converts all fireballs to poison fireballs
                }

                PixelDodgeManager.Instance.gameUI.RefreshLives();
                SoundController.Instance.PlayEffect(SoundController.Instance.snd_pickupct_badmushroom, 1f, 1f);
                PixelDodgeManager.Instance.gameUI.PoisonBorders.SetTrigger("on");

                EventManager.TriggerEvent("MissionBadShroomReceived", new PDGameCoinEvent { amount = 1, source = "" }); // Mission check
            }
            else {
                // Undead powerup is immune to poison
                PickupsManager.Instance.RemoveLandObject(LandObject.LAND_OBJECT_TYPE.POISON_SHROOM);
            }
        }
    }

    /// <summary>
    /// Poison effect only on jungle.
    /// </summary>
    public void AwardJunglePoisonIvy()
    {
        if (!gotStar && !isWarping && !PowerupsController.Instance.HasPowerup(PowerupsController.POWERUPS.LEVITATION))
        {
            gotPoison = true;
            CharacterWasHit(false);

            Invoke("endPoisonEffectStart", PowerupsController.Instance.HasPowerup(PowerupsController.POWERUPS.RESISTANCE) ? 4f : 6f);

            if (gotMushroom)
            {
                gotMushroom = false;
                IsGoldMushroomFadingOut = false;
            }

            PickupsManager.Instance.ExplodeJungleIvy();

            for (int i = 0; i < dodgers.Count; i++)
            {
                dodgers[i].GetComponent<Fireball>().MakePoison(); // Converts all fireballs to poison fireballs
            }

            PixelDodgeManager.Instance.gameUI.RefreshLives();
            SoundController.Instance.PlayEffect(SoundController.Instance.snd_pickupct_badmushroom, 1f, 1f);
            PixelDodgeManager.Instance.gameUI.PoisonBorders.SetTrigger("on");
        }
    }

    /// <summary>
    /// Ends poison effect.
    /// </summary>
    private void endPoisonEffectStart()
    {
        if (!isGameOver && gameStarted)
        {
            endPoisonEffect(true);
        }
    }

    /// <summary>
    /// Ends poison effect.
    /// </summary>
    /// <param name="changeFireballs"></param>
    private void endPoisonEffect(bool changeFireballs = true)
    {
        if (gotPoison)
        {
            gotPoison = false;
            PixelDodgeManager.Instance.gameUI.RefreshLives();

            if (changeFireballs)
            {
                for (int i = 0; i < dodgers.Count; i++)
                {
                    dodgers[i].GetComponent<Fireball>().MakeNormal();
                }
            }

            PixelDodgeManager.Instance.gameUI.PoisonBorders.SetTrigger("off");
        }
    }

    /// <summary>
    /// Waffle powerup pickup effect.
    /// </summary>
    public void AwardBoost()
    {
        if (!isWarping )
        {
            if (!PowerupsController.Instance.HasPowerup(PowerupsController.POWERUPS.PACIFIST))
            {
                gotBoost = true;
                Invoke("endBoostEffect", PowerupsController.Instance.HasPowerup(PowerupsController.POWERUPS.RESISTANCE) ? 4f : 6f);

                PickupsManager.Instance.RemoveLandObject(LandObject.LAND_OBJECT_TYPE.BOOST);

                for (int i = 0; i < dodgers.Count; i++)
                {
                    dodgers[i].GetComponent<Fireball>().MakeBoost();
                }

                SoundController.Instance.PlayEffect(SoundController.Instance.snd_pickup_boost, 1f, 1f);
                EventManager.TriggerEvent("MissionBoostReceived", new PDGameCoinEvent { amount = 1, source = "" }); // Mission check
            }
            else {
                // Pacifist powerup ignores boost
                PickupsManager.Instance.RemoveLandObject(LandObject.LAND_OBJECT_TYPE.BOOST);
            }
        }
    }

    /// <summary>
    /// Ends waffle effect.
    /// </summary>
    private void endBoostEffect()
    {
        if (gotBoost)
        {
            gotBoost = false;

            for (int i = 0; i < dodgers.Count; i++)
            {
                dodgers[i].GetComponent<Fireball>().DisableBoost();
            }
        }
    }

    /// <summary>
    /// Chest animated pickup.
    /// </summary>
    public void AwardCofre()
    {
        if(!isWarping)
        {
            cofreCoinAwarded = 1;

            GameObject goGotObject = pool_got_object.Dequeue();
            goGotObject.GetComponent<GotObject>().MakeCoin();
            goGotObject.transform.parent = activeHolder.transform;
            goGotObject.transform.position = CharacterControl.Instance.CurrentCharacter.transform.position;
            goGotObject.SetActive(true);

            TweenParms parms = new TweenParms().
                                    Prop("position", Pocket.position).
                                    OnComplete(GoToPocketAnimateEndCofre, new object[] { goGotObject });

            HOTween.To(goGotObject.transform, MOVE_SPEED, parms);

            PickupsManager.Instance.RemoveLandObject(LandObject.LAND_OBJECT_TYPE.CHEST);

            EventManager.TriggerEvent("MissionChestReceived", new PDGameCoinEvent { amount = 1, source = "" }); // Mission check

            Invoke("awardOtherCofreCoins", 0.1f);
        }
    }

    /// <summary>
    /// Coin animated pickup.
    /// </summary>
    private void awardOtherCofreCoins()
    {
        cofreCoinAwarded++;
        GameObject goGotObject = pool_got_object.Dequeue();
        goGotObject.GetComponent<GotObject>().MakeCoin();
        goGotObject.transform.parent = activeHolder.transform;
        goGotObject.transform.position = CharacterControl.Instance.CurrentCharacter.transform.position;
        goGotObject.SetActive(true);

        TweenParms parms = new TweenParms().
                                Prop("position", Pocket.position).
                                OnComplete(GoToPocketAnimateEndCofre, new object[] { goGotObject });

        HOTween.To(goGotObject.transform, MOVE_SPEED, parms);

        if (cofreCoinAwarded < 5)
		{
            Invoke("awardOtherCofreCoins", 0.1f);
        }
    }

    /// <summary>
    /// Actions taken on coin receive.
    /// </summary>
    /// <param name="source"></param>
    private void GotCoinEvent(string source)
    {
        int count = 1;

        if (PowerupsController.Instance.HasPowerup(PowerupsController.POWERUPS.DRAGON_GREED))
        {
            count += 2;
        }
        else if (PowerupsController.Instance.HasPowerup(PowerupsController.POWERUPS.GREED2))
        {
            count += 1;
        }
        else if (PowerupsController.Instance.HasPowerup(PowerupsController.POWERUPS.GREED))
        {
            if (EvenCoinReceivedForGreedPowerup)
            {
                EvenCoinReceivedForGreedPowerup = false;
                count += 1;
            }
            else
            {
                EvenCoinReceivedForGreedPowerup = true;
            }
        }

        PDSaveManager.Coins += count;

        EventManager.TriggerEvent("PDCoinReceived", new PDGameCoinEvent { amount = count, source = source });
        EventManager.TriggerEvent("MissionCoinReceived", new PDGameCoinEvent { amount = count, source = source });
    }

    /// <summary>
    /// Trigger football pickup action.
    /// </summary>
    /// <param name="goalPosition"></param>
    /// <returns></returns>
    IEnumerator AwardGoalPrice(Vector3 goalPosition)
    {
        touchdowns++;
        if (touchdowns >= 5)
        {
#if UNITY_ANDROID
            PlayServices.Instance.UnlockAchievement(Achievements.FootballSkills);
#endif
        }
        if (touchdowns >= 20)
        {
#if UNITY_ANDROID
            PlayServices.Instance.UnlockAchievement(Achievements.Scorer);
#endif
        }
        if (touchdowns >= 100)
        {
#if UNITY_ANDROID
            PlayServices.Instance.UnlockAchievement(Achievements.QuarterbackLegend);
#endif
        }

        SoundController.Instance.PlayEffect(SoundController.Instance.snd_stadium_goal, 0.2f, 3f);

        yield return new WaitForSeconds(1f);

        SoundController.Instance.PlayEffect(SoundController.Instance.snd_stadium_whistle, 1f, 1f);
        SoundController.Instance.PlayEffect(SoundController.Instance.snd_stadium_fireworks, 1f, 1f);

        MapController.Instance.ShowStadiumFireworks();

        int goalCoinAmount = 5; // 5 coins by default
        if (PowerupsController.Instance.HasPowerup(PowerupsController.POWERUPS.MVP))
        {
            goalCoinAmount *= 4;
        }

        for (int i = 0; i < goalCoinAmount; i++)
        {
            GameObject goGotObject = pool_got_object.Dequeue();
            goGotObject.GetComponent<GotObject>().MakeCoin();
            goGotObject.transform.parent = activeHolder.transform;
            goGotObject.transform.position = goalPosition;
            goGotObject.SetActive(true);

            TweenParms parms = new TweenParms().
                                    Prop("position", Pocket.position).
                                    OnComplete(GoToPocketAnimateEndGoalPrice, new object[] { goGotObject });

            HOTween.To(goGotObject.transform, MOVE_SPEED, parms);

            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Trigger gold digger character pickup action.
    /// </summary>
    /// <returns></returns>
    IEnumerator AwardGoldDiggerPrice()
    {
        int goalCoinAmount = 20;

        for (int i = 0; i < goalCoinAmount; i++)
        {
            GameObject goGotObject = pool_got_object.Dequeue();
            goGotObject.GetComponent<GotObject>().MakeCoin();
            goGotObject.transform.parent = activeHolder.transform;
            goGotObject.transform.position = CharacterControl.Instance.CurrentCharacter.transform.position;
            goGotObject.SetActive(true);

            TweenParms parms = new TweenParms().
                                    Prop("position", Pocket.position).
                                    OnComplete(GoToPocketAnimateEndGoldDiggerPrice, new object[] { goGotObject });

            HOTween.To(goGotObject.transform, MOVE_SPEED, parms);

            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Make screen shake on char hit.
    /// </summary>
    private void Shake()
    {
        CamerasContainer.transform.localPosition = new Vector3(UnityEngine.Random.insideUnitSphere.x * shakeAmount,
                                                        UnityEngine.Random.insideUnitSphere.y * shakeAmount + 1.78f,
                                                        CamerasContainer.transform.localPosition.z);

        if (PDSaveManager.vibrateDisabled == 0)
        {
            Handheld.Vibrate();
        }
			
    }

    /// <summary>
    /// Reset screen after shake effect.
    /// </summary>
    private void ResetShake()
    {
        ShakeScreen = false;
        CamerasContainer.transform.localPosition = new Vector3(0, 0, CamerasContainer.transform.localPosition.z);
    }

    /// <summary>
    /// End all active effects.
    /// </summary>
    private void EndAllEffects()
    {
        if (gotCold) { endColdEffect(); }
        if (gotStar) { endShieldEffect(); }
        if (gotMushroom) { endMushroomEffect(); }
        if (gotPoison) { endPoisonEffect(); }
    }

    /// <summary>
    /// Game over.
    /// </summary>
    public void GameOver()
    {
        if (!isGameOver)
        {            
            Invoke("EndAllEffects", 2f);

            StartCoroutine(ShareService.Instance.TakeDeathScreenshot(Mathf.Floor(timer).ToString("0"), CurrentlyWonStars)); // Always take screenshot even if over

            if (IsDeathByLava)
            {
                CharacterControl.Instance.CurrentCharacter.gameObject.SetActive(false);
            }
            else
            {
                CharacterControl.Instance.CurrentCharacter.AnimateDeath();
            }

            Invoke("SlowMotion", MOVE_SPEED);
            Invoke("RemoveDodgersOnScreen", 2f);

            SoundController.Instance.PlayEffect(SoundController.Instance.snd_death, 1f, 1f);

            Invoke("ShowGameOver", 2.5f);

            isGameOver = true;

            if (!PDSaveManager.IsPlayingEndless)
            {
                PDSaveManager.SaveStarsIfMoreStars(CurrentlyWonStars, MapController.GetMapId(MapController.Instance.CurrentMap));
				levelDifficulty.UnlockNextMapIfPossible(CurrentlyWonStars);
			}
			else
			{
				PDSaveManager.SaveStarsIfMoreStars(CurrentlyWonStars);
			}
        }
    }

    /// <summary>
    /// Slow time on death.
    /// </summary>
    private void SlowMotion()
    {
        Time.timeScale = MOVE_SPEED;
        Invoke("SlowMotionEnd", 0.8f);
    }

    /// <summary>
    /// Restore game time.
    /// </summary>
    private void SlowMotionEnd()
    {
        Time.timeScale = 1;
    }

    /// <summary>
    /// Start new play.
    /// </summary>
    public void RestartGameButton()
    {
        SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_click, 0.2f, 1f);
        Invoke("RestartGame", 0.2f);
    }

    /// <summary>
    /// Start new play.
    /// </summary>
    public void RestartGame()
    {
        PDSaveManager.SaveData();
        Application.LoadLevel("dodge-play");
    }

    /// <summary>
    /// Keeps track of game time.
    /// </summary>
    void RunTimer()
    {
        if (timer == 0 && PowerupsController.Instance.HasPowerup(PowerupsController.POWERUPS.RUNNER2))
        {
            timer = timerStart = 120;
        }
        else if (timer == 0 && PowerupsController.Instance.HasPowerup(PowerupsController.POWERUPS.RUNNER))
        {
            timer = timerStart = 30;
        }
        else if (timer == 0 && PowerupsController.Instance.HasPowerup(PowerupsController.POWERUPS.TIME_MACHINE))
        {
            timer = timerStart = 100;
        }

        timer += Time.deltaTime;

        // Check if two minutes have passed and char has not been hit by squid to unlock achievement
        if (MapController.Instance.CurrentMap == MapController.MAP_NAME.ABYSS && !PDSaveManager.IsPlayingEndless &&
            !wasHitByKrakenAtLeastOnce && Mathf.FloorToInt(timer - timerStart) == 120)
        {
#if UNITY_ANDROID
            PlayServices.Instance.UnlockAchievement(Achievements.KrakenTamer);
#endif
        }

        EventManager.TriggerEvent("PDTimeChange", new PDGameTimeEvent { time = timer });
    }

    /// <summary>
    /// Controls of missiles left stage area.
    /// </summary>
    /// <param name="go"></param>
    private bool DodgerIsOut(GameObject go)
    {
        Vector3 dir = go.GetComponent<Fireball>().direction;

        if (dir.x == 1)
        {
            return go.transform.position.x >= 770;
        }
        if (dir.x == -1)
        {
            return go.transform.position.x <= -770;
        }
        if (dir.y == 1)
        {
            return go.transform.position.y >= 1000;
        }
        if (dir.y == -1)
        {
            return go.transform.position.y <= -1000;
        }
        return false;
    }

    /// <summary>
    /// Removes out of play screen area animation.
    /// </summary>
    private void RemoveOffscreenDodgers()
    {
        //safety check

        for (int i = 0; i < dodgers.Count; i++)
        {
            if (dodgers[i] != null)
            {
                if (DodgerIsOut(dodgers[i]))
                {
                    RemoveFireball(dodgers[i].GetComponent<Fireball>(), false);
                    i--;
                    EventManager.TriggerEvent("MissionDodgeReceived", new PDGameCoinEvent { amount = 1, source = "" }); // Mission check
                }
            }
        }
    }

    /// <summary>
    /// Removes fireball from scene.
    /// </summary>
    /// <param name="fireball"></param>
    /// <param name="explode"></param>
    /// <param name="hitShield"></param>
    public void RemoveFireball(Fireball fireball, bool explode, bool hitShield = false)
    {
        if (explode)
        {
            ShowFireballExplosion(fireball, hitShield, fireball.State);
        }

        fireball.Reset();
        dodgers.Remove(fireball.gameObject);
        pool_missiles.Enqueue(fireball.gameObject);
    }

    /// <summary>
    /// Removes fireball from scene.
    /// </summary>
    /// <param name="dm"></param>
    public void ResetDodgeMover(Fireball dm)
    {
        dm.Reset();
        dodgers.Remove(dm.gameObject);
        pool_missiles.Enqueue(dm.gameObject);
    }

    /// <summary>
    /// Character move keyboard controls.
    /// </summary>
    void CheckKeyboardInput()
    {
        if (Input.GetKeyDown(KeyCode.LeftArrow) && canMoveCosIsIdle) { MoveLeft(); }
        else if (Input.GetKeyDown(KeyCode.RightArrow) && canMoveCosIsIdle) { MoveRight(); }
        else if (Input.GetKeyDown(KeyCode.UpArrow) && canMoveCosIsIdle) { MoveUp(); }
        else if (Input.GetKeyDown(KeyCode.DownArrow) && canMoveCosIsIdle) { MoveDown(); }
    }

    public void AwardStar()
    {
        if(!isWarping)
        {
            PickupsManager.Instance.RemoveLandObject(LandObject.LAND_OBJECT_TYPE.STAR);
            CurrentlyWonStars++;
            EventManager.TriggerEvent("StarPickedUp", new GameEventArg()); // Mission check
        }
    }

    public void ThrowFootball()
    {
        if(!isWarping)
        {
            PickupsManager.Instance.IsFootballFlying = true;

            if (CharacterPreviousSquare.x == 1)
            {
                PickupsManager.Instance.LandObjectFootball.BlinkSprite.transform.parent.GetComponent<Animator>().SetTrigger("throw_right");
                StartCoroutine(AwardGoalPrice(new Vector3(400, 0, 0)));
            }
            else if (CharacterPreviousSquare.x == 3)
            {
                PickupsManager.Instance.LandObjectFootball.BlinkSprite.transform.parent.GetComponent<Animator>().SetTrigger("throw_left");
                StartCoroutine(AwardGoalPrice(new Vector3(-400, 0, 0)));
            }
            else if (CharacterPreviousSquare.y == 1)
            {
                PickupsManager.Instance.LandObjectFootball.BlinkSprite.transform.parent.GetComponent<Animator>().SetTrigger("throw_bottom");
            }
            else if (CharacterPreviousSquare.y == 3)
            {
                PickupsManager.Instance.LandObjectFootball.BlinkSprite.transform.parent.GetComponent<Animator>().SetTrigger("throw_top");
            }

            SoundController.Instance.PlayEffect(SoundController.Instance.snd_stadium_kick, 1f, 1f);
            StartCoroutine(FootballThrowEnd());
        }
    }

    IEnumerator FootballThrowEnd()
    {
        yield return new WaitForSeconds(2);
        PickupsManager.Instance.RemoveLandObject(LandObject.LAND_OBJECT_TYPE.FOOTBALL);
    }

    // Handles warping action and effect
    private void UpdateWarp()
    {
        if (isWarping)
        {
            EventManager.TriggerEvent("WarpStarted", new GameEventArg());

            CameraFilterPack_Pixel_Pixelisation pixelisation = Camera.main.GetComponent<CameraFilterPack_Pixel_Pixelisation>();
            pixelisation.enabled = true;

            if (warpEffectBlendForward)
            {
                CharacterControl.Instance.CurrentCharacter.AnimContainer.transform.Rotate(new Vector3(0, 0, warpEffectValue));
                warpEffectValue += Time.deltaTime * 35;
                warpEffectBlend = maprange(1, 24, 0, 1, pixelisation._Pixelisation);

                CameraFilterPack_Pixel_Pixelisation.ChangePixel = warpEffectValue;
                warpEffectBlend = maprange(1, 24, 0, 1, pixelisation._Pixelisation);

                if (warpEffectValue >= 24)
                {
                    warpEffectBlendForward = false;
                    RemoveDodgersOnScreen();

                    CharacterControl.Instance.CurrentCharacter.GetComponent<BoxCollider2D>().enabled = false;
                }
            }
            else
            {
                CharacterControl.Instance.CurrentCharacter.AnimContainer.transform.Rotate(new Vector3(0, 0, -warpEffectValue));
                if (nextWarpMap == MapController.MAP_NAME.UNDEFINED)
                {

                    while (nextWarpMap == MapController.MAP_NAME.UNDEFINED)
                    {
                        nextWarpMap = MapController.Instance.GetRandomMapForJump();

                        if (nextWarpMap == MapController.Instance.CurrentMap)
                        {
                            nextWarpMap = MapController.MAP_NAME.UNDEFINED;
                        }
                    }

                    SoundController.Instance.StopLoopedEffect();
                    PickupsManager.Instance.RemoveAllPickups();
                    MapController.Instance.SetUpMap(nextWarpMap);

                    CharacterControl.Instance.CurrentCharacter.GetComponent<BoxCollider2D>().enabled = true;
                }

                if (warpRemainTimer > 0)
                {
                    warpRemainTimer -= Time.deltaTime;
                }
                else
                {
                    warpEffectValue -= Time.deltaTime * 25;
                    CameraFilterPack_Pixel_Pixelisation.ChangePixel = warpEffectValue;
                    warpEffectBlend = maprange(1, 24, 0, 1, pixelisation._Pixelisation);

                    if (warpEffectValue <= 1)
                    {
                        // Warp portal effects stop here
                        PickupsManager.Instance.RemovePortal();
                        CharacterControl.Instance.CurrentCharacter.AnimContainer.transform.localRotation = Quaternion.identity;
                        warpRemainTimer = 1.4f;
                        warpEffectBlendForward = true;
                        pixelisation.enabled = false;
                        isWarping = false;
                        nextWarpMap = MapController.MAP_NAME.UNDEFINED;
                        EventManager.TriggerEvent("GameResumedAfterPortal", new GameEventArg());
                        EventManager.TriggerEvent("PDGameMissionPortalTraveled", new PDGameCoinEvent { amount = 1 });


                        EventTracker.PortalsUsedTotal++;


                        if (EventTracker.PortalsUsedTotal >= 1)
                        {
#if UNITY_ANDROID
                            PlayServices.Instance.UnlockAchievement(Achievements.TripUnknown);
#endif
                        }
                        if (EventTracker.PortalsUsedTotal >= 20)
                        {
#if UNITY_ANDROID
                            PlayServices.Instance.UnlockAchievement(Achievements.PortalTraveler);
#endif
                        }
                        if (EventTracker.PortalsUsedTotal >= 200)
                        {
#if UNITY_ANDROID
                            PlayServices.Instance.UnlockAchievement(Achievements.Jumper);
#endif
                        }
                        if (EventTracker.PortalsUsedTotal >= 2000)
                        {
#if UNITY_ANDROID
                            PlayServices.Instance.UnlockAchievement(Achievements.XDimension);
#endif
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// From relative position in grid to real pos in absuolte space.
    /// </summary>
    /// <param name="squarePos"></param>
    /// <returns></returns>
    public Vector3 GetRealPosFromSquarePos(Vector2 squarePos)
    {
        return new Vector3((squarePos.x - 2) * 195, (squarePos.y - 2) * 195 * -1, 0);
    }

    /// <summary>
    /// Shows the appropriate tutorial.
    /// </summary>
    private void ShowTutorials()
    {
        if (PDSaveManager.IsPlayingEndless && PDSaveManager.showedTutorialUniversal < 1)
        {
            PopupUI.Instance.ShowMessage(PopupUI.MessageType.TUTORIAL_UNIVERSAL, PopupUI.MessageType.NO_MESSAGE);
        }
        else
        {
            if(MapController.Instance.CurrentMap == MapController.MAP_NAME.SUNSET && PDSaveManager.showedTutorialSwipe < 1)
            {
                PopupUI.Instance.ShowMessage(PopupUI.MessageType.TUTORIAL_SWIPE, PopupUI.MessageType.NO_MESSAGE);
            }
            else if (MapController.Instance.CurrentMap == MapController.MAP_NAME.CITY && PDSaveManager.showedTutorialCity < 1)
            {
                PopupUI.Instance.ShowMessage(PopupUI.MessageType.TUTORIAL_CITY, PopupUI.MessageType.NO_MESSAGE);
            }
            else if (MapController.Instance.CurrentMap == MapController.MAP_NAME.DESERT && PDSaveManager.showedTutorialDesert < 1)
            {
                PopupUI.Instance.ShowMessage(PopupUI.MessageType.TUTORIAL_DESERT, PopupUI.MessageType.NO_MESSAGE);
            }
            else if (MapController.Instance.CurrentMap == MapController.MAP_NAME.FOREST && PDSaveManager.showedTutorialForest < 1)
            {
                PopupUI.Instance.ShowMessage(PopupUI.MessageType.TUTORIAL_FOREST, PopupUI.MessageType.NO_MESSAGE);
            }
            else if (MapController.Instance.CurrentMap == MapController.MAP_NAME.MOUNTAIN && PDSaveManager.showedTutorialMountain < 1)
            {
                PopupUI.Instance.ShowMessage(PopupUI.MessageType.TUTORIAL_MOUNTAIN, PopupUI.MessageType.NO_MESSAGE);
            }
            else if (MapController.Instance.CurrentMap == MapController.MAP_NAME.SPACE && PDSaveManager.showedTutorialSpace < 1)
            {
                PopupUI.Instance.ShowMessage(PopupUI.MessageType.TUTORIAL_SPACE, PopupUI.MessageType.NO_MESSAGE);
            }
            else if (MapController.Instance.CurrentMap == MapController.MAP_NAME.STADIUM && PDSaveManager.showedTutorialStadium < 1)
            {
                PopupUI.Instance.ShowMessage(PopupUI.MessageType.TUTORIAL_STADIUM, PopupUI.MessageType.NO_MESSAGE);
            }
            else if (MapController.Instance.CurrentMap == MapController.MAP_NAME.TEMPLE && PDSaveManager.showedTutorialTemple < 1)
            {
                PopupUI.Instance.ShowMessage(PopupUI.MessageType.TUTORIAL_TEMPLE, PopupUI.MessageType.NO_MESSAGE);
            }
            else if (MapController.Instance.CurrentMap == MapController.MAP_NAME.JUNGLE && PDSaveManager.showedTutorialJungle < 1)
            {
                PopupUI.Instance.ShowMessage(PopupUI.MessageType.TUTORIAL_JUNGLE, PopupUI.MessageType.NO_MESSAGE);
            }
            else if (MapController.Instance.CurrentMap == MapController.MAP_NAME.ABYSS && PDSaveManager.showedTutorialAbyss < 1)
            {
                PopupUI.Instance.ShowMessage(PopupUI.MessageType.TUTORIAL_ABYSS, PopupUI.MessageType.NO_MESSAGE);
            }
            else
            {
                OnTutorialContinue();
            }
        }

        showedTutorial = true;
	}

    /// <summary>
    /// Game update.
    /// </summary>
    void Update()
    {
        if (ShakeScreen)
        {
            Shake();
        }

        if (!isGameOver)
        {
            if (!showedTutorial)
            {
                ShowTutorials();
            }

            if (gameStarted)
            {
                UpdateWarp();	   // To pixelize background on map change
                UpdatePowerups();  // Some powerups free traveler, runner, etc.
                UpdateSpawn();     // Regular spawn

                if (!isWarping)
                {
                    RunTimer();     // Time of game effect and character alive
                }

                CheckKeyboardInput();

                if (CoreServices.Instance.HasController())     // controller support
                {
                    float moveX = Input.GetAxis("Horizontal");
                    float moveY = Input.GetAxis("Vertical");

                    if (moveX != 0.00f || moveY != 0.00f)
                    {
                        float absMoveX = moveX < 0 ? moveX * -1 : moveX;
                        float absMoveY = moveY < 0 ? moveY * -1 : moveY;

                        if (moveX < 0 && absMoveX > absMoveY) MoveLeft();
                        else if (moveX > 0 && absMoveX > absMoveY) MoveRight();
                        else if (moveY < 0 && absMoveY > absMoveX) MoveDown();
                        else if (moveY > 0 && absMoveY > absMoveX) MoveUp();
                    }
                }
            }
        }
        else if (showContinueTimer)
        {
            continueTimer.gameObject.SetActive(true);
            timer_continue -= Time.deltaTime;
            continueTimer.text = timer_continue.ToString("0");

            if (timer_continue < 1)
            {
                continueTimer.text = "GO!";
            }

            if (timer_continue <= 0)
            {
                continueTimer.gameObject.SetActive(false);
                ContinueGame();
                showContinueTimer = false;
            }
        }

        RemoveOffscreenDodgers();
    }

    /// <summary>
    /// Check if powerup is needed and act accordingly.
    /// </summary>
    void UpdatePowerups()
    {
        if (PowerupsController.Instance.HasPowerup(PowerupsController.POWERUPS.KNIGHT))
        {
            powerup_KNIGHT_timer += Time.deltaTime;
            if (powerup_KNIGHT_timer >= 70)
            {
                AwardShield();
                powerup_KNIGHT_timer = 0;
            }
        }

        if (PowerupsController.Instance.HasPowerup(PowerupsController.POWERUPS.LEPRECHAUN))
        {
            powerup_LEPRACHEAUN_timer += Time.deltaTime;
            if (powerup_LEPRACHEAUN_timer >= 70)
            {
                AwardGoldMushroom();
                powerup_LEPRACHEAUN_timer = 0;
            }
        }

        if (PowerupsController.Instance.HasPowerup(PowerupsController.POWERUPS.REGENERATION))
        {
            powerup_REGENERATION_timer += Time.deltaTime;
            if (powerup_REGENERATION_timer >= 70)
            {
                AwardHeart(false);
                powerup_REGENERATION_timer = 0;
            }
        }
    }

    /// <summary>
    /// Dodge missile must have returned a hit on char.
    /// </summary>
    public void DodgeCollided()
    {
        if (!gotStar && !isWarping)
        {
            if (gotPoison)
            {
                CharacterWasHit(true);
            }
            else
            {
                CharacterWasHit(false);
            }
        }
    }

    /// <summary>
    /// Show game over panel.
    /// </summary>
    void ShowGameOver()
    {
		PixelDodgeManager.Instance.GameOverUI.gameObject.SetActive(true);

        SoundController.Instance.GameplayMusicGameOver();
        PickupsManager.Instance.RemoveAllPickups();

        if (!canContinue)
		{
			EventTracker.TotalTimePlayed = EventTracker.TotalTimePlayed + ((int)(timer * 1000) - EventTracker.LastPlayedTime);
            EventTracker.CoinsNotPickedTotal = EventTracker.CoinsNotPickedTotal + EventTracker.CoinsNotPickedPerGame;
        }
        else
		{
            EventTracker.TotalTimePlayed = EventTracker.TotalTimePlayed + (int)(timer * 1000);
        }

		EventTracker.LastPlayedTime = (int)(timer * 1000);

        // if it's a new best time
        if (timer > MapController.Instance.GetTopTime(MapController.MAP_NAME.UNDEFINED))
        {
            MapController.Instance.SaveTopTime(Mathf.Floor(timer));

#if UNITY_ANDROID
            PlayServices.Instance.ReportScore(Convert.ToInt64(MapController.Instance.GetTopTime(MapController.MAP_NAME.UNDEFINED)));
#endif
        }

        EventManager.TriggerEvent("PDGameOver", null);
        PDSaveManager.SaveData();
    }

    /// <summary>
    /// Level is over. Remove missiles from scene.
    /// </summary>
    void RemoveDodgersOnScreen()
    {
        for (int i = 0; i < dodgers.Count; i--, i++)
        {
            GameObject dodger = dodgers[i];
            dodgers.Remove(dodger);
            pool_missiles.Enqueue(dodger);
        }
    }

    /// <summary>
    /// Open ad video to continue the game after death.
    /// </summary>
    public void ShowContinueVideo()
    {
        SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_click, 0.5f, 1f);
        Invoke("ShowContinueVideoDelayed", 0.2f);
    }

    /// <summary>
    /// Open ad video to continue the game after death.
    /// </summary>
    public void ShowContinueVideoDelayed()
    {
        if (!ProcessingUIAction)
        {
            AdsController.Instance.ShowRewardedVideo(AdsController.REWARDED_VIDEO_IDS.CONTINUE);
        }
    }

    /// <summary>
    /// Resume the game after continue countdown.
    /// </summary>
    private void ContinueGame()
    {
        isGameOver = false;
    }

    /// <summary>
    /// Continue the game on the same screen since last death.
    /// </summary>
    private void ContinueAfterVideo()
    {
        EventManager.TriggerEvent("PDGameContinued", null);

        showContinueTimer = true;
        IsDeathByLava = false;
        continueTimer.text = "3";                 // default time to show as continue
        timer_continue = 3f;

        RemoveDodgersOnScreen();

        PixelDodgeManager.Instance.GameOverUI.gameObject.SetActive(false);

        canContinue = false;

        CharacterCurrentLives = 1;

        PickupsManager.Instance.RemovePortal();
        PickupsManager.Instance.RemoveAllPickups();

        EventManager.TriggerEvent("PDHeartReceived", new PDGameHeartEvent { count = 1 });

        CharacterControl.Instance.InstanciateCharacterPrefab(CharacterControl.Instance.CurrentCharacter.Type, Vector3.zero);
        SetupCharPosition();

        EventTracker.ContinuesUsed++;
        EventTracker.Save();

        SoundController.Instance.PlayGameplayMusic();
    }

    /// <summary>
    /// Handles result of continue ad.
    /// </summary>
    /// <param name="evt"></param>
    public void OnVideoContinueComplete(GameEventArg evt)
    {
        PDVideoAdEvent e = evt as PDVideoAdEvent;

        if (e.eventCall == AdsController.REWARDED_VIDEO_IDS.CONTINUE.ToString() && e.success)
        {
            ContinueAfterVideo();
        }
    }

    /// <summary>
    /// Sets a slow speed on all fireballs.
    /// </summary>
    void SlowDown()
    {
        //safety check
        for (int i = 0; i < dodgers.Count; i++)
        {
            if (dodgers[i] != null)
            {
                dodgers[i].GetComponent<Fireball>().speed = 100;
            }
        }
    }

    /// <summary>
    /// Controls where character can move.
    /// </summary>
    /// <param name="direction"></param>
    /// <returns></returns>
    bool canMoveInPlataform(MOVE_DIRECTION direction)
    {
        // frozen character can't move
        if (gotCold)
        {
            return false;
        }

        if (direction == MOVE_DIRECTION.LEFT)
            return isPlataformValidSquare((int)(currentSquare.x - 1), (int)(currentSquare.y)); //moveLeft

        if (direction == MOVE_DIRECTION.UP)
            return isPlataformValidSquare((int)(currentSquare.x), (int)(currentSquare.y - 1)); //moveUp

        if (direction == MOVE_DIRECTION.RIGHT)
            return isPlataformValidSquare((int)(currentSquare.x + 1), (int)(currentSquare.y)); //moveRight

        if (direction == MOVE_DIRECTION.DOWN)
            return isPlataformValidSquare((int)(currentSquare.x), (int)(currentSquare.y + 1)); //moveDown

        return true;
    }

    /// <summary>
    /// Controls if square is within play grid.
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    bool isPlataformValidSquare(int x, int y)
    {
        int maxX, maxY;

        maxX = 3;
        maxY = 3;

        if (MapController.Instance.CurrentMap == MapController.MAP_NAME.MOUNTAIN)
        {
            if (!PowerupsController.Instance.HasPowerup(PowerupsController.POWERUPS.LEVITATION))
            {
                if (currentSquare.x == 1 && currentSquare.y == 1 && x == 2 && y == 1)
                {
                    return false;
                }
                if (currentSquare.x == 2 && currentSquare.y == 1 && x == 1 && y == 1)
                {
                    return false;
                }
                if (currentSquare.x == 3 && currentSquare.y == 3 && x == 2 && y == 3)
                {
                    return false;
                }
                if (currentSquare.x == 2 && currentSquare.y == 3 && x == 3 && y == 3)
                {
                    return false;
                }
            }
        }
        else if (MapController.Instance.CurrentMap == MapController.MAP_NAME.TEMPLE)
        {
            if((MapController.Instance.TempleWallControl.ActiveWall1 != null && MapController.Instance.TempleWallControl.ActiveWall1.IsBlockingCharacterMove(x, y, (int)currentSquare.x, (int)currentSquare.y)) ||
                (MapController.Instance.TempleWallControl.ActiveWall2 != null && MapController.Instance.TempleWallControl.ActiveWall2.IsBlockingCharacterMove(x, y, (int)currentSquare.x, (int)currentSquare.y)))
            {
                return false;
            }
        }

        if (x < 1 || x > maxX || y < 1 || y > maxY)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Start fairies jump effect.
    /// </summary>
    void JumpPuffShow()
    {
        CharacterJumpPuff.GetComponent<Animator>().SetTrigger("show");
        CharacterJumpPuff.position = CharacterControl.Instance.CurrentCharacter.transform.position;
    }

    public void MoveLeft()
    {
        if (canMoveInPlataform(MOVE_DIRECTION.LEFT) && canMoveCosIsIdle)
        {
            SoundController.Instance.PlayMoveEffect();

            canMoveCosIsIdle = false;

            JumpPuffShow();

            playerFinalPosition = new Vector3(CharacterControl.Instance.CurrentCharacter.transform.position.x - 195,
                                               CharacterControl.Instance.CurrentCharacter.transform.position.y,
                                               CharacterControl.Instance.CurrentCharacter.transform.position.z);

            TweenParms parms = new TweenParms().
                                    Prop("position", playerFinalPosition).
                                    OnComplete(RunCompleted);

            HOTween.To(CharacterControl.Instance.CurrentCharacter.transform, MOVE_SPEED, parms);
            CharacterControl.Instance.CurrentCharacter.AnimateRun();

            Vector2 previousSquare = currentSquare;

            currentSquare = new Vector2(currentSquare.x - 1, currentSquare.y);

            MovedToSquareCallback(previousSquare, currentSquare);
        }
    }

    public void MoveRight()
    {
        if (canMoveInPlataform(MOVE_DIRECTION.RIGHT) && canMoveCosIsIdle)
        {
            SoundController.Instance.PlayMoveEffect();

            canMoveCosIsIdle = false;

            JumpPuffShow();

            playerFinalPosition = new Vector3(CharacterControl.Instance.CurrentCharacter.transform.position.x + 195,
                                               CharacterControl.Instance.CurrentCharacter.transform.position.y,
                                               CharacterControl.Instance.CurrentCharacter.transform.position.z);

            TweenParms parms = new TweenParms().
                                    Prop("position", playerFinalPosition).
                                    OnComplete(RunCompleted);

            HOTween.To(CharacterControl.Instance.CurrentCharacter.transform, MOVE_SPEED, parms);
            CharacterControl.Instance.CurrentCharacter.AnimateRun();

            Vector2 previousSquare = currentSquare;

            currentSquare = new Vector2(currentSquare.x + 1, currentSquare.y);

            MovedToSquareCallback(previousSquare, currentSquare);
        }
    }

    public void MoveUp()
    {
        if (canMoveInPlataform(MOVE_DIRECTION.UP) && canMoveCosIsIdle)
        {
            SoundController.Instance.PlayMoveEffect();

            canMoveCosIsIdle = false;

            JumpPuffShow();

            playerFinalPosition = new Vector3(CharacterControl.Instance.CurrentCharacter.transform.position.x,
                                               CharacterControl.Instance.CurrentCharacter.transform.position.y + 195,
                                               CharacterControl.Instance.CurrentCharacter.transform.position.z + 1);

            TweenParms parms = new TweenParms().
                                    Prop("position", playerFinalPosition).
                                    OnComplete(RunCompleted);

            HOTween.To(CharacterControl.Instance.CurrentCharacter.transform, MOVE_SPEED, parms);
            CharacterControl.Instance.CurrentCharacter.AnimateRun();

            Vector2 previousSquare = currentSquare;

            currentSquare = new Vector2(currentSquare.x, currentSquare.y - 1);

            MovedToSquareCallback(previousSquare, currentSquare);
        }
    }

    public void MoveDown()
    {
        if (canMoveInPlataform(MOVE_DIRECTION.DOWN) && canMoveCosIsIdle)
        {
            SoundController.Instance.PlayMoveEffect();

            canMoveCosIsIdle = false;

            JumpPuffShow();

            playerFinalPosition = new Vector3(CharacterControl.Instance.CurrentCharacter.transform.position.x,
                                               CharacterControl.Instance.CurrentCharacter.transform.position.y - 195,
                                               CharacterControl.Instance.CurrentCharacter.transform.position.z - 1);

            TweenParms parms = new TweenParms().
                                    Prop("position", playerFinalPosition).
                                    OnComplete(RunCompleted);

            HOTween.To(CharacterControl.Instance.CurrentCharacter.transform, MOVE_SPEED, parms);
            CharacterControl.Instance.CurrentCharacter.AnimateRun();

            Vector2 previousSquare = currentSquare;

            currentSquare = new Vector2(currentSquare.x, currentSquare.y + 1);

            MovedToSquareCallback(previousSquare, currentSquare);
        }
    }

    /// <summary>
    /// Send character from square A to B.
    /// </summary>
    /// <param name="previous"></param>
    /// <param name="current"></param>
    private void MovedToSquareCallback(Vector2 previous, Vector2 current)
    {
        CharacterPreviousSquare = previous;

        MapController.Instance.TriggerMoveToSquare(previous, current);
    }

    /// <summary>
    /// Character run animate end controller.
    /// </summary>
    /// <param name="data"></param>
    private void RunCompleted(TweenEvent data)
    {
        canMoveCosIsIdle = true;
        CharacterControl.Instance.CurrentCharacter.AnimateIdle();

        CharacterControl.Instance.CurrentCharacter.transform.position = playerFinalPosition;

        ForestLavaDeathManualCheck();
        JungleIvysManualCheck();
    }

    /// <summary>
    /// Jungle ivy spikes hit the character.
    /// </summary>
    public void AwardJungleIvySpikes()
    {
        if (!gotStar && !isWarping && !PowerupsController.Instance.HasPowerup(PowerupsController.POWERUPS.LEVITATION))
        {
            PickupsManager.Instance.ExplodeJungleIvy();

            SoundController.Instance.PlayEffect(SoundController.Instance.snd_gameplay_spikes, 1f, 1f);
            CharacterWasHit();
        }
    }

    /// <summary>
    /// Spikes hit the character.
    /// </summary>
    public void AwardSpikes()
    {
        if (!gotStar && !isWarping && !PowerupsController.Instance.HasPowerup(PowerupsController.POWERUPS.LEVITATION))
        {
            SoundController.Instance.PlayEffect(SoundController.Instance.snd_gameplay_spikes, 1f, 1f);
            CharacterWasHit();
        }
    }

    /// <summary>
    /// Squid tentacle hit the character.
    /// </summary>
    public void AwardTentaculo()
    {
        if (!gotStar && !isWarping)
        {
            SoundController.Instance.PlayEffect(SoundController.Instance.snd_gameplay_spikes, 1f, 1f);
            CharacterWasHit();
            wasHitByKrakenAtLeastOnce = true;
        }
    }

    /// <summary>
    /// Portal warp start effect.
    /// </summary>
    public void Warp()
	{
        EventManager.TriggerEvent("MissionPortalReceived", new PDGameCoinEvent { amount = 1, source = "" }); // Mission check
        SoundController.Instance.PlayEffect(SoundController.Instance.snd_pickup_portal, 1f, 1f);
        isWarping = true;
    }

    /// <summary>
    /// Maps value to a range.
    /// </summary>
    /// <param name="OldMin"></param>
    /// <param name="OldMax"></param>
    /// <param name="NewMin"></param>
    /// <param name="NewMax"></param>
    /// <param name="OldValue"></param>
    /// <returns></returns>
    private float maprange(float OldMin, float OldMax, float NewMin, float NewMax, float OldValue)
    {
        // Figure out how 'wide' each range is  
        float OldRange = (OldMax - OldMin);
        float NewRange = (NewMax - NewMin);

        float NewValue = (((OldValue - OldMin) * NewRange) / OldRange) + NewMin;

        return NewValue;
    }

    /// <summary>
    /// Determines what to spawn based on time (and possible other features from more difficult levels).
    /// </summary>
    private void UpdateSpawn()
    {
        if (isWarping)
            return;

        spawnTimer += Time.deltaTime;
        timer_difficulty_level += Time.deltaTime;
        spawnMiscEffectTimer += Time.deltaTime;

        if (levelDifficulty.CurrentMiscSpawningEffect != LevelDifficulty.MISC_SPAWNING.NONE)
        {
            levelDifficulty.OngoingTimeMiscSpawningEffect += Time.deltaTime;
        }

        if (timer_difficulty_level >= levelDifficulty.DifficultyLevelJumpTime)
        {
            timer_difficulty_level = 0;
            levelDifficulty.LevelUpDifficulty();
        }

        if (spawnTimer > levelDifficulty.TimeBetweenSpawns)
        {
            spawnTimer = 0;

            LevelDifficulty.SPAWN_TYPE spawnTypeBalls = LevelDifficulty.SPAWN_TYPE.SINGLE;

            int chanceSpawnType = UnityEngine.Random.Range(0, 100) + 1;

            if (chanceSpawnType <= levelDifficulty.ChanceQuintupleSpawn)
            {
                spawnTypeBalls = LevelDifficulty.SPAWN_TYPE.QUINTUPLE;
            }
            else if (chanceSpawnType <= levelDifficulty.ChanceQuintupleSpawn + levelDifficulty.ChanceCuadripleSpawn)
            {
                spawnTypeBalls = LevelDifficulty.SPAWN_TYPE.CUADRUPLE;
            }
            else if (chanceSpawnType <= levelDifficulty.ChanceQuintupleSpawn + levelDifficulty.ChanceCuadripleSpawn + levelDifficulty.ChanceTripleSpawn)
            {
                spawnTypeBalls = LevelDifficulty.SPAWN_TYPE.TRIPLE;
            }
            else if (chanceSpawnType <= levelDifficulty.ChanceQuintupleSpawn + levelDifficulty.ChanceCuadripleSpawn + levelDifficulty.ChanceTripleSpawn + levelDifficulty.ChanceDualSpawn)
            {
                spawnTypeBalls = LevelDifficulty.SPAWN_TYPE.DUAL;
            }

            if (levelDifficulty.OngoingTimeMiscSpawningEffect > 3 || levelDifficulty.CurrentMiscSpawningEffect == LevelDifficulty.MISC_SPAWNING.NONE)
            {
                int chance = UnityEngine.Random.Range(0, 100) + 1;

                if (chance <= levelDifficulty.ChanceSpawnMiscEffect)
                {
                    int spawnEffectType = UnityEngine.Random.Range(0, 100) + 1;

                    if (spawnEffectType > 0 && spawnEffectType <= 33)
                    {
                        levelDifficulty.CurrentMiscSpawningEffect = LevelDifficulty.MISC_SPAWNING.ONE_SIDE;
                        levelDifficulty.CurrentMiscSpawningLast = levelDifficulty.TimeMiscSpawningEffectLasts;
                    }
                    else if (spawnEffectType > 33 && spawnEffectType <= 66)
                    {
                        levelDifficulty.CurrentMiscSpawningEffect = LevelDifficulty.MISC_SPAWNING.OPOSITE_SIDES;
                        levelDifficulty.CurrentMiscSpawningLast = levelDifficulty.TimeMiscSpawningEffectLasts;
                    }
                    else
                    {
                        levelDifficulty.CurrentMiscSpawningEffect = LevelDifficulty.MISC_SPAWNING.PAUSE;
                        levelDifficulty.CurrentMiscSpawningLast = levelDifficulty.TimeMiscSpawningEffectLasts / 3; //shorter duration for this effect
                    }

                    levelDifficulty.OngoingTimeMiscSpawningEffect = 0;
                    levelDifficulty.CurrentSidesSpawningEffect = null;
                }
            }

            if (levelDifficulty.OngoingTimeMiscSpawningEffect > levelDifficulty.CurrentMiscSpawningLast)
            {
                levelDifficulty.CurrentMiscSpawningEffect = LevelDifficulty.MISC_SPAWNING.NONE;
                levelDifficulty.CurrentSidesSpawningEffect = null;
                spawnMiscEffectTimer = 0;
            }

            List<Spawner> spawnersAvailable = new List<Spawner>();

            if (levelDifficulty.CurrentSidesSpawningEffect != null)
            {
                spawnersAvailable = levelDifficulty.CurrentSidesSpawningEffect;
            }
            else if(levelDifficulty.CurrentMiscSpawningEffect == LevelDifficulty.MISC_SPAWNING.NONE)
            {
                spawnersAvailable.AddRange(availableSpawners);
            }
            else if(levelDifficulty.CurrentMiscSpawningEffect == LevelDifficulty.MISC_SPAWNING.ONE_SIDE)
            {
                int randon = UnityEngine.Random.Range(0, 100) + 1;
                Spawner.POSSIBLE_SIDES side = Spawner.POSSIBLE_SIDES.BOTTOM;

                if (randon > 0 && randon <= 25)
                {
                    side = Spawner.POSSIBLE_SIDES.LEFT;
                }
                else if (randon > 25 && randon <= 50)
                {
                    side = Spawner.POSSIBLE_SIDES.TOP;
                }
                else  if (randon > 50 && randon <= 75)
                {
                    side = Spawner.POSSIBLE_SIDES.RIGHT;
                }

                foreach (Spawner spawner in availableSpawners)
                {
                    if (spawner.Side == side)
                    {
                        spawnersAvailable.Add(spawner);
                    }
                }

                levelDifficulty.CurrentSidesSpawningEffect = spawnersAvailable;
            }
            else if(levelDifficulty.CurrentMiscSpawningEffect == LevelDifficulty.MISC_SPAWNING.OPOSITE_SIDES)
            {
                int randon = UnityEngine.Random.Range(0, 100) + 1;

                if (randon > 0 && randon <= 50)
                {
                    foreach (Spawner spawner in availableSpawners)
                    {
                        if (spawner.Side == Spawner.POSSIBLE_SIDES.LEFT || spawner.Side == Spawner.POSSIBLE_SIDES.RIGHT)
                        {
                            spawnersAvailable.Add(spawner);
                        }
                    }
                }
                else
                {
                    foreach (Spawner spawner in availableSpawners)
                    {
                        if (spawner.Side == Spawner.POSSIBLE_SIDES.TOP || spawner.Side == Spawner.POSSIBLE_SIDES.BOTTOM)
                        {
                            spawnersAvailable.Add(spawner);
                        }
                    }
                }

                levelDifficulty.CurrentSidesSpawningEffect = spawnersAvailable;
            }

            if (levelDifficulty.CurrentMiscSpawningEffect != LevelDifficulty.MISC_SPAWNING.PAUSE)
            {
                int amount;
                switch (spawnTypeBalls)
                {
                    case LevelDifficulty.SPAWN_TYPE.QUINTUPLE:
                        amount = 5;
                        break;
                    case LevelDifficulty.SPAWN_TYPE.CUADRUPLE:
						amount = 4;
                        break;
                    case LevelDifficulty.SPAWN_TYPE.TRIPLE:
                        amount = 3;
                        break;
                    case LevelDifficulty.SPAWN_TYPE.DUAL:
                        amount = 2;
                        break;
                    default:
                        amount = 1;
                        break;
                }

                List<Spawner> spawned = new List<Spawner>();

                for (int i = 1; i < amount + 1; i++)
                {
                    int tries = 2;
                    Spawner spawner = null;

                    while (spawner == null && tries > 0)
                    {
                        tries--;
                        int index = UnityEngine.Random.Range(0, spawnersAvailable.Count);
                        spawner = spawnersAvailable[index];

                        if (spawner != null)
                        {
                            int sameSideCounter = 0;

                            foreach (Spawner spawned_spawner in spawned)
                            {
                                if (spawner != null)
                                {
                                    if (spawned_spawner.Side == spawner.Side)
                                    {
                                        sameSideCounter++;
                                    }

                                    if (spawned_spawner.transform.name == spawner.transform.name)
                                    {
                                        spawner = null;
                                    }

                                    if (sameSideCounter == 2)
                                    {
                                        spawner = null;
                                    }
                                }
                            }
                        }
                    }

                    if (spawner != null)
                    {
                        spawned.Add(spawner);
                        spawner.StartSpawn();
                    }
                }
            }
        }
    }

    /// <summary>
    /// A share button.
    /// </summary>
    public void Share()
	{
        SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_click, 0.2f, 1f);

        ShareService.Instance.ShareGameplayScreenshot();
    }
}

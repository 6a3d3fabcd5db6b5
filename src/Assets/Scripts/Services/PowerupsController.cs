/*
 * Keeps the list of powerups owned by the current character and stores ownership in PlayerPrefs as
 * one integer flag per character and powerup, where 1 means owned. LoadCharacterPowerups rebuilds
 * the in-memory list from those flags. HasPowerup and the purchase check read that list, while
 * PurchasePowerupForCharacter and the 30-minute upgrade write flags back. The 30-minute offer
 * grants every available powerup of the current character; its downgrade clears those beyond a
 * stored count for a stored character. The class also maps each powerup to a display name, a
 * description and an inspector-assigned icon, and maps slot numbers to prices.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PowerupsController : MonoBehaviour {

    /// <summary>
    /// Member names are part of the PlayerPrefs keys, so renaming one orphans saved ownership; the
    /// declaration order sets the order of the loaded list.
    /// </summary>
    public enum POWERUPS
    {
        CHARMER,
        DRAGONBLOOD,
        GREED,
        GREED2,
        KNIGHT,
        LEPRECHAUN,
        LEVITATION,
        LUCKY,
        MEDIC,
        PACIFIST,
        REGENERATION,
        RESISTANCE,
        RUNNER,
        RUNNER2,
        TOUGHNESS,
        UNDEAD,
        DRAGON_GREED,
        GOLD_DIGGER,
        MVP,
        TIME_MACHINE
    }
	
    /// <summary>
    /// Prices by 1-based slot, read only through GetPowerupCost.
    /// </summary>
    private const int COST_POWERUP_1 =125;
    private const int COST_POWERUP_2 = 250;
    private const int COST_POWERUP_3 = 500;
    private const int COST_POWERUP_4 = 725;
    private const int COST_POWERUP_5 = 1500;

    public Sprite Icon_CHARMER;
    public Sprite Icon_DRAGONBLOOD;
    public Sprite Icon_GREED;
    public Sprite Icon_GREED2;
    public Sprite Icon_KNIGHT;
    public Sprite Icon_LEPRECHAUN;
    public Sprite Icon_LEVITATION;
    public Sprite Icon_LUCKY;
    public Sprite Icon_MEDIC;
    public Sprite Icon_PACIFIST;
    public Sprite Icon_REGENERATION;
    public Sprite Icon_RESISTANCE;
    public Sprite Icon_RUNNER;
    public Sprite Icon_RUNNER2;
    public Sprite Icon_TOUGHNESS;
    public Sprite Icon_UNDEAD;
    public Sprite Icon_DRAGON_GREED;
    public Sprite Icon_GOLD_DIGGER;
    public Sprite Icon_MVP;
    public Sprite Icon_TIME_MACHINE;

    /// <summary>
    /// Powerups owned by the character that was last loaded; SavePowerups writes them under the
    /// current character's type, so the two must match.
    /// </summary>
    public List<POWERUPS> PowerupsForCurrentCharacter;
   
    /// <summary>
    /// Set by the first Awake; later instances leave it unchanged.
    /// </summary>
    public static PowerupsController Instance;

    /// <summary>
    /// Slots 1 to 4 each get their own price; every other number, including 0 and negatives, falls
    /// to the slot 5 price, so slot 7 costs 1500.
    /// </summary>
    public int GetPowerupCost(int slotNumber)
    {
        switch (slotNumber)
        {
            case 1:
                return COST_POWERUP_1;
            case 2:
                return COST_POWERUP_2;
            case 3:
                return COST_POWERUP_3;
            case 4:
                return COST_POWERUP_4;                
            default:
                return COST_POWERUP_5;
        }
    }

    public void PurchasePowerupForCharacter(POWERUPS powerup)
    {
        // Adding a powerup that is already in the list leaves a duplicate entry, which only
        // rewrites the same key with 1.
        SoundController.Instance.PlayEffect(SoundController.Instance.snd_powerup_upgrade);
        PowerupsForCurrentCharacter.Add(powerup);
        SavePowerups();

    }

    public void LoadCharacterPowerups(CharacterControl.CHARACTERS character)
    {
        //clear list of previously saved powerups
        PowerupsForCurrentCharacter = new List<POWERUPS>();

        foreach (POWERUPS v in Enum.GetValues(typeof(POWERUPS)))
        {
            // The key is CHAR_, then the character name, then _HASPOWERUP_, then the powerup name,
            // for example ending in _HASPOWERUP_GREED; a missing key or any value other than 1
            // counts as not owned, which is how a downgrade that wrote 0 takes effect.
            if (PlayerPrefs.HasKey("CHAR_" + character.ToString() + "_HASPOWERUP_" + v.ToString())
                && PlayerPrefs.GetInt("CHAR_" + character.ToString() + "_HASPOWERUP_" + v.ToString()) == 1)
            {
                PowerupsForCurrentCharacter.Add(v);
            }            
        }
    }

    /// <summary>
    /// Reads the stored flags directly, so it works for any character, not just the one loaded into
    /// the list.
    /// </summary>
    public int GetPowerupsPurchasedCount(CharacterControl.CHARACTERS character)
    {
        int count = 0;

        foreach (POWERUPS v in Enum.GetValues(typeof(POWERUPS)))
        {
            if (PlayerPrefs.HasKey("CHAR_" + character.ToString() + "_HASPOWERUP_" + v.ToString())
                && PlayerPrefs.GetInt("CHAR_" + character.ToString() + "_HASPOWERUP_" + v.ToString()) == 1)
            {
                count++;
            }
        }

        return count;
    }

    private void SavePowerups()
    {
        // Only sets flags to 1 and never clears them, so removing an item from the list does not
        // revoke it in storage.
        foreach (POWERUPS power in PowerupsForCurrentCharacter)
        {            
            PlayerPrefs.SetInt("CHAR_" + CharacterControl.Instance.CurrentCharacter.Type.ToString() + "_HASPOWERUP_" + power.ToString(), 1);       
        }
    }

    public void Downgrade30MinBenefits()
    {
        PlayerPrefs.SetInt("LIMITED_OFFER_30MIN_RUNNING", 0);
        // Number of leading AvailablePowerups to keep; GetInt gives 0 for a missing key, which
        // clears them all.
        int originalpowers = PlayerPrefs.GetInt("LIMITED_OFFER_30MIN_ORIGINAL_POWERS");
        // The stored character name must parse as a CHARACTERS value; that character's prefab
        // supplies the type and the powerup order.
        DodgerPlayer character = CharacterControl.Instance.GetCharacterPrefab((CharacterControl.CHARACTERS)Enum.Parse(typeof(CharacterControl.CHARACTERS), PlayerPrefs.GetString("LIMITED_OFFER_30MIN_CHARACTER"))).GetComponent<DodgerPlayer>();

        Debug.Log("DOWNGRADE " + character.Type.ToString());
        // With originalpowers 2 and five available powerups, indices 2, 3 and 4 are set to 0 while
        // the first two stay owned.
        for (int i = originalpowers; i < character.AvailablePowerups.Length; i++)
        {
            Debug.Log("DOWNGRADE " + character.AvailablePowerups[i].ToString());
            PlayerPrefs.SetInt("CHAR_" + character.Type.ToString() + "_HASPOWERUP_" + character.AvailablePowerups[i].ToString(), 0);
        }

        PlayerPrefs.Save();
        // Reloads for the current character, which may differ from the downgraded one, so the list
        // matches the stored flags afterwards.
        LoadCharacterPowerups(CharacterControl.Instance.CurrentCharacter.Type);
    }

    public void Upgrade30MinBenefits()
    {
        // Marks every available powerup of the current character as owned, whatever was bought
        // before.
        for (int i = 0; i < CharacterControl.Instance.CurrentCharacter.AvailablePowerups.Length; i++)
        {
            PlayerPrefs.SetInt("CHAR_" + CharacterControl.Instance.CurrentCharacter.Type.ToString() + "_HASPOWERUP_" + CharacterControl.Instance.CurrentCharacter.AvailablePowerups[i].ToString(), 1);
        }

        // The reload pulls in the flags just written; SavePowerups then writes 1 to the same keys
        // again.
        LoadCharacterPowerups(CharacterControl.Instance.CurrentCharacter.Type);

        SavePowerups();
    }

    public bool HasPowerup(POWERUPS powerup)
    {
        // Checks the in-memory list only, so it is accurate only after LoadCharacterPowerups has
        // run for the current character.
        return PowerupsForCurrentCharacter.Contains(powerup);
    }

    void Awake()
    {
        if (Instance == null) Instance = this;
    }

    public string GetPowerupName(POWERUPS power)
    {

        // Display text; GOLD_DIGGER is shown as heart of gold. The empty default is reached only
        // by integers cast to the enum outside its members.
        switch (power)
        {
            case POWERUPS.CHARMER:
                return "charmer";
            case POWERUPS.DRAGONBLOOD:
                return "dragon blood";
            case POWERUPS.GREED:
                return "greed";
            case POWERUPS.GREED2:
                return "greed 2";
            case POWERUPS.KNIGHT:
                return "knight";
            case POWERUPS.LEPRECHAUN:
                return "leprechaun";
            case POWERUPS.LEVITATION:
                return "levitation";
            case POWERUPS.LUCKY:
                return "lucky";
            case POWERUPS.MEDIC:
                return "medic";
            case POWERUPS.PACIFIST:
                return "pacifist";
            case POWERUPS.REGENERATION:
                return "regeneration";
            case POWERUPS.RESISTANCE:
                return "resistance";
            case POWERUPS.RUNNER:
                return "runner";
            case POWERUPS.RUNNER2:
                return "runner 2";
            case POWERUPS.TOUGHNESS:
                return "toughness";
            case POWERUPS.UNDEAD:
                return "undead";
            case POWERUPS.DRAGON_GREED:
                return "dragon greed";
            case POWERUPS.GOLD_DIGGER:
                return "heart of gold";
            case POWERUPS.MVP:
                return "m.v.p.";
            case POWERUPS.TIME_MACHINE:
                return "time machine";
            default:
                return string.Empty;
        }
    }

    public string GetPowerupDescription(POWERUPS power)
    {

        switch (power)
        {
            case POWERUPS.CHARMER:
                return "prolongs good pickups";
            case POWERUPS.DRAGONBLOOD:
                return "not affected by freeze";
            case POWERUPS.GREED:
                return "50% more coins";
            case POWERUPS.GREED2:
                return "100% more coins";
            case POWERUPS.KNIGHT:
                return "equip shield every 70 seconds";
            case POWERUPS.LEPRECHAUN:
                return "gold mushroom power every 70 seconds";
            case POWERUPS.LEVITATION:
                return "not affected by land hazards";
            case POWERUPS.LUCKY:
                return "good pickup rate increased";
            case POWERUPS.MEDIC:
                return "longer invincibility after hit";
            case POWERUPS.PACIFIST:
                return "not affected by boost";
            case POWERUPS.REGENERATION:
                return "life regenerated every 70 seconds";
            case POWERUPS.RESISTANCE:
                return "shortens bad pickups";
            case POWERUPS.RUNNER:
                return "start level at 30 seconds";
            case POWERUPS.RUNNER2:
                return "start level at 120 seconds";
            case POWERUPS.TOUGHNESS:
                return "1 extra life";
            case POWERUPS.UNDEAD:
                return "protection from skulls";
            case POWERUPS.DRAGON_GREED:
                return "200% more coins";
            case POWERUPS.GOLD_DIGGER:
                return "earn 20 coins for each heart picked up";
            case POWERUPS.MVP:
                return "300% more coins for touchdown";
            case POWERUPS.TIME_MACHINE:
                return "start level at 100 seconds";
            default:
                return string.Empty;
        }
    }

    public Sprite GetPowerupIcon(POWERUPS power)
    {

        // Returns whichever sprite the inspector assigned, so an unassigned field gives null, just
        // like the default case.
        switch (power)
        {
            case POWERUPS.CHARMER:
                return Icon_CHARMER;
            case POWERUPS.DRAGONBLOOD:
                return Icon_DRAGONBLOOD;
            case POWERUPS.GREED:
                return Icon_GREED;
            case POWERUPS.GREED2:
                return Icon_GREED2;
            case POWERUPS.KNIGHT:
                return Icon_KNIGHT;
            case POWERUPS.LEPRECHAUN:
                return Icon_LEPRECHAUN;
            case POWERUPS.LEVITATION:
                return Icon_LEVITATION;
            case POWERUPS.LUCKY:
                return Icon_LUCKY;
            case POWERUPS.MEDIC:
                return Icon_MEDIC;
            case POWERUPS.PACIFIST:
                return Icon_PACIFIST;
            case POWERUPS.REGENERATION:
                return Icon_REGENERATION;
            case POWERUPS.RESISTANCE:
                return Icon_RESISTANCE;
            case POWERUPS.RUNNER:
                return Icon_RUNNER;
            case POWERUPS.RUNNER2:
                return Icon_RUNNER2;
            case POWERUPS.TOUGHNESS:
                return Icon_TOUGHNESS;
            case POWERUPS.UNDEAD:
                return Icon_UNDEAD;
            case POWERUPS.DRAGON_GREED:
                return Icon_DRAGON_GREED;
            case POWERUPS.GOLD_DIGGER:
                return Icon_GOLD_DIGGER;
            case POWERUPS.MVP:
                return Icon_MVP;
            case POWERUPS.TIME_MACHINE:
                return Icon_TIME_MACHINE;
            default:
                return null;
        }
    }

    public bool CanPurchaseAnyPowerupForCurrentCharacter()
    {
        // Checks the first five slots, pairing index i with price slot i + 1, so AvailablePowerups
        // needs at least five entries. Returns true at the first unowned powerup whose price the
        // player's coins cover: with 300 coins and slot 1 owned, slot 2 at 250 qualifies.
        for (int i = 0; i < 5; i++)
        {
            if (!HasPowerup(CharacterControl.Instance.CurrentCharacter.AvailablePowerups[i])
                && PDSaveManager.Coins >= PowerupsController.Instance.GetPowerupCost(i + 1))
            {
                return true;
            }
        }
        return false;
    }
}

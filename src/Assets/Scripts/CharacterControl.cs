/*
 * Keeps one scene-wide handle to the roster of character prefabs and to the single live player
 * character, and tracks which characters are owned through PlayerPrefs keys.
 * InstanciateCharacterPrefab destroys any current character, spawns the matching prefab as a child
 * and places it, records it as the last player and loads its powerups. Unlock state is read and
 * written under "HAS_CHARACTER_" plus the enum member's name, and every unlock recounts the owned
 * prefabs to request milestone achievements. ResetLimitedTimeOffers clears a per-character offer
 * flag for every enum value.
 */
using System;
using UnityEngine;

public class CharacterControl : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to run Awake; later instances leave it unchanged.
    /// </summary>
    public static CharacterControl Instance;


    /// <summary>
    /// Members are turned into PlayerPrefs keys by name, so renaming a member loses its saved
    /// unlock. Only the first two values are pinned; the rest follow declaration order.
    /// </summary>
    public enum CHARACTERS
    {
        JERRY = 0,
        ZOMBIE = 1,
        CAT,
        BOMB,
        LINK,
        TERMINATOR,
        COW,
        GHOST_NOT_USED,
        FAIRY,
        JERI,
        WIZARD,
        NINJA,
        RAPTOR,
        MAMMOTH,
        LOBO,
        JERYHALLOWEEN,
        JERRYHALLOWEEN,
        FANTASMA,
        VAMPIRO,
        CHINA,
        DRAGON,
        DRAGONBEBE,
        PANDA,
        REYMONO,
        UNDEFINED,
        ROOSTER,
        EAGLE,
        ALIEN,
        AMERICANFOOTBALL,
        ASTRONAUT,
        BASKET,
        FOOTBALL,
        GENTLEMAN,
        LADYRED,
        COWBOY,
        VIKING,
        BEAR,
    }

    /// <summary>
    /// The one spawned character. It is null until the first InstanciateCharacterPrefab call, and
    /// HideCharacter and ShowCharacter dereference it.
    /// </summary>
    public DodgerPlayer CurrentCharacter;
    /// <summary>
    /// Every element needs a DodgerPlayer component, because each lookup reads its Type.
    /// </summary>
    public GameObject[] Characters;

    private void Awake()
    {
        if(Instance == null)
        {
            Instance = this;
        }
    }

    public GameObject InstanciateCharacterPrefab(CHARACTERS character, Vector3 position)
    {
        // The old character goes before the new one is made, so at most one exists under this
        // object.
        if (CurrentCharacter != null)
            Destroy(CurrentCharacter.gameObject);

        var CharacterInstance = Instantiate(GetCharacterPrefab(character), Vector3.zero, Quaternion.identity);
        // The character is created at the origin and parented; placement is left to
        // StepAtPosition.
        CharacterInstance.transform.parent = transform;
        CurrentCharacter = CharacterInstance.GetComponent<DodgerPlayer>();
        CurrentCharacter.StepAtPosition(position);

        PDSaveManager.LastPlayer = character;

        //Create powerups
        PowerupsController.Instance.LoadCharacterPowerups(character);

        return CharacterInstance;
    }

    /// <summary>
    /// Linear scan in which the first match wins, so a duplicate Type later in the array is never
    /// returned. Returns null when no prefab matches.
    /// </summary>
    public GameObject GetCharacterPrefab(CHARACTERS characterType)
    {
        foreach (GameObject o in Characters)
        {
            if (o.GetComponent<DodgerPlayer>().Type == characterType)
                return o;
        }
        return null;
    }

    /// <summary>
    /// Counts only prefabs present in Characters, not every enum value. An empty array gives 0 ==
    /// 0, which is true.
    /// </summary>
    public bool HasAllCharacters()
    {
        int charactersNumber = 0;
        foreach (GameObject o in Characters)
        {
            if (IsCharacterUNLocked(o.GetComponent<DodgerPlayer>().Type))
                charactersNumber++;
        }
        return (charactersNumber == Characters.Length);
    }

    public bool IsCharacterUNLocked(CHARACTERS charType)
    {
        if (charType == CHARACTERS.JERRY || charType == CHARACTERS.JERI)
            return true;
        else
            return PlayerPrefs.HasKey("HAS_CHARACTER_" + charType);
    }

    public void UnlockCharacter(CHARACTERS charType)
    {
        PlayerPrefs.SetInt("HAS_CHARACTER_" + charType, 1);
        // Recounts after each unlock, so achievements already earned are requested again.
        CheckUnlockedCharacterAchievement();
    }

    public void CheckUnlockedCharacterAchievement()
    {
        int charactersUnlocked = 0;
        int sportPlayer = 0;
        int halloweenPlayer = 0;
        foreach (GameObject o in Instance.Characters)
        {
            if (IsCharacterUNLocked(o.GetComponent<DodgerPlayer>().Type))
            {
                charactersUnlocked++;
                if(o.GetComponent<DodgerPlayer>().Type == CHARACTERS.AMERICANFOOTBALL || o.GetComponent<DodgerPlayer>().Type == CHARACTERS.BASKET || o.GetComponent<DodgerPlayer>().Type == CHARACTERS.FOOTBALL)
                {
                    sportPlayer++;
                }
                if(o.GetComponent<DodgerPlayer>().Type == CHARACTERS.FANTASMA || o.GetComponent<DodgerPlayer>().Type == CHARACTERS.JERRYHALLOWEEN
                    || o.GetComponent<DodgerPlayer>().Type == CHARACTERS.JERYHALLOWEEN || o.GetComponent<DodgerPlayer>().Type == CHARACTERS.LOBO
                    || o.GetComponent<DodgerPlayer>().Type == CHARACTERS.VAMPIRO || o.GetComponent<DodgerPlayer>().Type == CHARACTERS.ZOMBIE)
                {
                    halloweenPlayer++;
                }
            }
        }

        // Thresholds are cumulative: 10 unlocked requests the 3, 5 and 10 achievements in one
        // pass. JERRY and JERI count whenever their prefabs are in Characters.
        if (charactersUnlocked >= 3)
            PlayServices.Instance.UnlockAchievement(Achievements.The3Musketeers);

        if (charactersUnlocked >= 5)
            PlayServices.Instance.UnlockAchievement(Achievements.NiceSet);

        if (charactersUnlocked >= 10)
            PlayServices.Instance.UnlockAchievement(Achievements.GreatTeam);

        if (charactersUnlocked >= 30)
            PlayServices.Instance.UnlockAchievement(Achievements.TheCollector);

        // Exact counts: all three sport types, or all six listed halloween types, must be unlocked
        // and present as prefabs.
        if (sportPlayer == 3)
            PlayServices.Instance.UnlockAchievement(Achievements.AllSports);

        if (halloweenPlayer == 6)
            PlayServices.Instance.UnlockAchievement(Achievements.SpookyFamily);
           
    }

    public void HideCharacter()
    {
        CurrentCharacter.gameObject.SetActive(false);
    }

    public void ShowCharacter()
    {
        CurrentCharacter.gameObject.SetActive(true);
    }

    public void ResetLimitedTimeOffers()
    {
        // Walks every enum value, including ones with no prefab such as UNDEFINED.
        foreach (CharacterControl.CHARACTERS c in Enum.GetValues(typeof(CharacterControl.CHARACTERS)))
        {
            PlayerPrefs.SetInt("LIMITED_OFFER_30MIN_SHOWN_FOR_"+c, 0);
        }
    }
}

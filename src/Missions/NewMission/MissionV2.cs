/*
 * Holds one mission's type, target and flags, stores the two flags in PlayerPrefs under keys built
 * from MissionId, and formats its progress text. Progress itself is not kept here: GetStatusText
 * reads the shared PDSaveManager.currentMissionGoldCount, which the manager fills only for the
 * current mission.
 */
using UnityEngine;

public class MissionV2 : MonoBehaviour
{
	public enum MISSION_TYPE
	{
		COINS,
		DODGES,
		HEARTS,
		GOLD_MUSHROOM,
		PORTALS,
		BAD_MUSHROOM,
		SHIELD,
		CHESTS,
		FREEZES
	}

	public MISSION_TYPE MissionType;

	public int MissionGold;

	public int MissionId;

	public bool IsCompleted;

	public bool WasRewardCollected;

	private void Start()
	{
	}

	/// <summary>
	/// Loads both flags when the IsCompleted key exists; otherwise it writes both keys as 0 and
	/// leaves the fields unchanged. Example: MissionId 3 uses Mission3_IsCompleted and
	/// Mission3_WasRewardCollected.
	/// </summary>
	public void LoadMissionData()
	{
		if (PlayerPrefs.HasKey("Mission" + MissionId + "_IsCompleted"))
		{
			IsCompleted = PlayerPrefs.GetInt("Mission" + MissionId + "_IsCompleted") == 1;
			WasRewardCollected = PlayerPrefs.GetInt("Mission" + MissionId + "_WasRewardCollected") == 1;
		}
		else
		{
			PlayerPrefs.SetInt("Mission" + MissionId + "_IsCompleted", 0);
			PlayerPrefs.SetInt("Mission" + MissionId + "_WasRewardCollected", 0);
		}
	}

	public void SaveMissionData()
	{
		PlayerPrefs.SetInt("Mission" + MissionId + "_IsCompleted", IsCompleted ? 1 : 0);
		PlayerPrefs.SetInt("Mission" + MissionId + "_WasRewardCollected", WasRewardCollected ? 1 : 0);
	}

	public string GetStatusText()
	{
		string item = string.Empty;
		switch (MissionType)
		{
		case MISSION_TYPE.BAD_MUSHROOM:
			item = MyboxLocaleController.Instance.Translate("bad shrooms");
			break;
		case MISSION_TYPE.CHESTS:
			item = MyboxLocaleController.Instance.Translate("chests");
			break;
		case MISSION_TYPE.COINS:
			item = MyboxLocaleController.Instance.Translate("coins");
			break;
		case MISSION_TYPE.DODGES:
			item = MyboxLocaleController.Instance.Translate("dodges");
			break;
		case MISSION_TYPE.GOLD_MUSHROOM:
			item = MyboxLocaleController.Instance.Translate("gold shrooms");
			break;
		case MISSION_TYPE.HEARTS:
			item = MyboxLocaleController.Instance.Translate("hearts");
			break;
		case MISSION_TYPE.PORTALS:
			item = MyboxLocaleController.Instance.Translate("portals");
			break;
		case MISSION_TYPE.SHIELD:
			item = MyboxLocaleController.Instance.Translate("shields");
			break;
		case MISSION_TYPE.FREEZES:
			item = MyboxLocaleController.Instance.Translate("colds");
			break;
		}
		// A completed mission shows its full target. Example: MissionGold 50, not completed,
		// shared count 12 gives 12/50 followed by the translated item name.
		int count = !IsCompleted ? PDSaveManager.currentMissionGoldCount : MissionGold;
		return count + "/" + MissionGold + " " + item;
	}
}

/*
 * Keeps the list of MissionV2 children, picks the mission in progress and the one awaiting its
 * reward, and counts progress from game events. Each Mission…Received handler adds the event's
 * amount to PDSaveManager.currentMissionGoldCount only when CurrentMission has the matching type.
 * IsMissionToCollect checks whether that count has reached the target, completes the mission and
 * moves on. CollectMission then marks the reward taken, saves every mission and requests
 * achievements.
 */
using UnityEngine;

public class MissionManager : MonoBehaviour
{
	public static MissionManager Instance;

	public MissionV2 CurrentMission;

	public MissionV2 WonMission;

	public MissionV2[] AvailableMissions;

	private void Awake()
	{
		// The first instance to wake becomes Instance; later ones still run but are not reachable
		// through it.
		if (Instance == null)
		{
			Instance = this;
		}
		// Mission order follows the child hierarchy, and that order decides which mission becomes
		// current next.
		AvailableMissions = transform.GetComponentsInChildren<MissionV2>();
	}

	private void OnEnable()
	{
		EventManager.StartListening("MissionCoinReceived", MissionCoinReceived);
		EventManager.StartListening("MissionHeartReceived", MissionHeartReceived);
		EventManager.StartListening("MissionShieldReceived", MissionShieldReceived);
		EventManager.StartListening("MissionChestReceived", MissionChestReceived);
		EventManager.StartListening("MissionBadShroomReceived", MissionBadShroomReceived);
		EventManager.StartListening("MissionGoldShroomReceived", MissionGoldShroomReceived);
		EventManager.StartListening("MissionFreezeReceived", MissionFreezeReceived);
		EventManager.StartListening("MissionDodgeReceived", MissionDodgeReceived);
		EventManager.StartListening("MissionPortalReceived", MissionPortalReceived);
	}

	private void OnDisable()
	{
		EventManager.StopListening("MissionCoinReceived", MissionCoinReceived);
		EventManager.StopListening("MissionHeartReceived", MissionHeartReceived);
		EventManager.StopListening("MissionShieldReceived", MissionShieldReceived);
		EventManager.StopListening("MissionChestReceived", MissionChestReceived);
		EventManager.StopListening("MissionBadShroomReceived", MissionBadShroomReceived);
		EventManager.StopListening("MissionGoldShroomReceived", MissionGoldShroomReceived);
		EventManager.StopListening("MissionFreezeReceived", MissionFreezeReceived);
		EventManager.StopListening("MissionDodgeReceived", MissionDodgeReceived);
		EventManager.StopListening("MissionPortalReceived", MissionPortalReceived);
	}

	/// <summary>
	/// Picks the first incomplete mission as current, and as WonMission the last one that is
	/// completed but not collected.
	/// </summary>
	private void Start()
	{
		foreach (MissionV2 mission in AvailableMissions)
		{
			mission.LoadMissionData();
			if (CurrentMission == null && !mission.IsCompleted)
			{
				CurrentMission = mission;
			}
			if (mission.IsCompleted && !mission.WasRewardCollected)
			{
				WonMission = mission;
			}
		}
		if (CurrentMission != null)
		{
			Debug.Log("MISSION: " + CurrentMission.MissionType.ToString() + " " + CurrentMission.MissionGold);
		}
	}

	public bool IsMissionAvailableToShow()
	{
		return CurrentMission != null || WonMission != null;
	}

	public bool IsMissionToCollect()
	{
		// Completion is detected here, not when events arrive.
		CheckMissionCompleted();
		return WonMission != null;
	}

	/// <summary>
	/// Expects a pending WonMission. Resets the shared count, which is also the progress of
	/// CurrentMission, and saves all missions. Achievements follow the number completed at 1, 3, 10
	/// and 20; with 4 completed, both Explorer and Experienced are requested on every collect.
	/// </summary>
	public void CollectMission()
	{
		WonMission.WasRewardCollected = true;
		WonMission = null;
		PDSaveManager.currentMissionGoldCount = 0;
		SaveMissionData();
		int completedMissions = 0;
		foreach (MissionV2 mission in AvailableMissions)
		{
			if (mission.IsCompleted)
			{
				completedMissions++;
			}
		}
		if (completedMissions >= 1)
		{
			PlayServices.Instance.UnlockAchievement(Achievements.Explorer);
		}
		if (completedMissions >= 3)
		{
			PlayServices.Instance.UnlockAchievement(Achievements.Experienced);
		}
		if (completedMissions >= 10)
		{
			PlayServices.Instance.UnlockAchievement(Achievements.Wise);
		}
		if (completedMissions >= 20)
		{
			PlayServices.Instance.UnlockAchievement(Achievements.Conqueror);
		}
	}

	private void SaveMissionData()
	{
		foreach (MissionV2 mission in AvailableMissions)
		{
			mission.SaveMissionData();
		}
	}

	/// <summary>
	/// Example: MissionGold 50 and count 53: the mission is marked completed, the count drops to 0
	/// (the extra 3 are not carried over), it becomes WonMission unless one is already pending, and
	/// the first incomplete mission in list order becomes current, or none. The completion reaches
	/// PlayerPrefs only through CollectMission.
	/// </summary>
	private void CheckMissionCompleted()
	{
		if (CurrentMission != null && PDSaveManager.currentMissionGoldCount >= CurrentMission.MissionGold)
		{
			CurrentMission.IsCompleted = true;
			PDSaveManager.currentMissionGoldCount = 0;
			if (WonMission == null)
			{
				WonMission = CurrentMission;
			}
			CurrentMission = null;
			foreach (MissionV2 mission in AvailableMissions)
			{
				if (!mission.IsCompleted)
				{
					CurrentMission = mission;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Each handler reads the amount from a PDGameCoinEvent; events arriving while a mission of
	/// another type is current add nothing.
	/// </summary>
	private void MissionCoinReceived(GameEventArg e)
	{
		PDGameCoinEvent coinEvent = e as PDGameCoinEvent;
		if (CurrentMission != null && CurrentMission.MissionType == MissionV2.MISSION_TYPE.COINS)
		{
			PDSaveManager.currentMissionGoldCount += coinEvent.amount;
		}
	}

	private void MissionPortalReceived(GameEventArg e)
	{
		PDGameCoinEvent coinEvent = e as PDGameCoinEvent;
		if (CurrentMission != null && CurrentMission.MissionType == MissionV2.MISSION_TYPE.PORTALS)
		{
			PDSaveManager.currentMissionGoldCount += coinEvent.amount;
		}
	}

	private void MissionHeartReceived(GameEventArg e)
	{
		PDGameCoinEvent coinEvent = e as PDGameCoinEvent;
		if (CurrentMission != null && CurrentMission.MissionType == MissionV2.MISSION_TYPE.HEARTS)
		{
			PDSaveManager.currentMissionGoldCount += coinEvent.amount;
		}
	}

	private void MissionShieldReceived(GameEventArg e)
	{
		PDGameCoinEvent coinEvent = e as PDGameCoinEvent;
		if (CurrentMission != null && CurrentMission.MissionType == MissionV2.MISSION_TYPE.SHIELD)
		{
			PDSaveManager.currentMissionGoldCount += coinEvent.amount;
		}
	}

	private void MissionChestReceived(GameEventArg e)
	{
		PDGameCoinEvent coinEvent = e as PDGameCoinEvent;
		if (CurrentMission != null && CurrentMission.MissionType == MissionV2.MISSION_TYPE.CHESTS)
		{
			PDSaveManager.currentMissionGoldCount += coinEvent.amount;
		}
	}

	private void MissionBadShroomReceived(GameEventArg e)
	{
		PDGameCoinEvent coinEvent = e as PDGameCoinEvent;
		if (CurrentMission != null && CurrentMission.MissionType == MissionV2.MISSION_TYPE.BAD_MUSHROOM)
		{
			PDSaveManager.currentMissionGoldCount += coinEvent.amount;
		}
	}

	private void MissionGoldShroomReceived(GameEventArg e)
	{
		PDGameCoinEvent coinEvent = e as PDGameCoinEvent;
		if (CurrentMission != null && CurrentMission.MissionType == MissionV2.MISSION_TYPE.GOLD_MUSHROOM)
		{
			PDSaveManager.currentMissionGoldCount += coinEvent.amount;
		}
	}

	private void MissionFreezeReceived(GameEventArg e)
	{
		PDGameCoinEvent coinEvent = e as PDGameCoinEvent;
		if (CurrentMission != null && CurrentMission.MissionType == MissionV2.MISSION_TYPE.FREEZES)
		{
			PDSaveManager.currentMissionGoldCount += coinEvent.amount;
		}
	}

	private void MissionDodgeReceived(GameEventArg e)
	{
		PDGameCoinEvent coinEvent = e as PDGameCoinEvent;
		if (CurrentMission != null && CurrentMission.MissionType == MissionV2.MISSION_TYPE.DODGES)
		{
			PDSaveManager.currentMissionGoldCount += coinEvent.amount;
		}
	}
}

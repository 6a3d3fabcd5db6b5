using UnityEngine;

public class MissionManager : MonoBehaviour
{
	public static MissionManager Instance;

	public MissionV2 CurrentMission;

	public MissionV2 WonMission;

	public MissionV2[] AvailableMissions;

	private void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
		AvailableMissions = ((Component)((Component)this).transform).GetComponentsInChildren<MissionV2>();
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

	private void Start()
	{
		MissionV2[] availableMissions = AvailableMissions;
		foreach (MissionV2 missionV in availableMissions)
		{
			missionV.LoadMissionData();
			if (CurrentMission == null && !missionV.IsCompleted)
			{
				CurrentMission = missionV;
			}
			if (missionV.IsCompleted && !missionV.WasRewardCollected)
			{
				WonMission = missionV;
			}
		}
		if (CurrentMission != null)
		{
			Debug.Log((object)("MISSION: " + CurrentMission.MissionType.ToString() + " " + CurrentMission.MissionGold));
		}
	}

	public bool IsMissionAvailableToShow()
	{
		return CurrentMission != null || WonMission != null;
	}

	public bool IsMissionToCollect()
	{
		CheckMissionCompleted();
		return WonMission != null;
	}

	public void CollectMission()
	{
		WonMission.WasRewardCollected = true;
		WonMission = null;
		PDSaveManager.currentMissionGoldCount = 0;
		SaveMissionData();
		int num = 0;
		MissionV2[] availableMissions = AvailableMissions;
		foreach (MissionV2 missionV in availableMissions)
		{
			if (missionV.IsCompleted)
			{
				num++;
			}
		}
		if (num >= 1)
		{
			PlayServices.Instance.UnlockAchievement(Achievements.Explorer);
		}
		if (num >= 3)
		{
			PlayServices.Instance.UnlockAchievement(Achievements.Experienced);
		}
		if (num >= 10)
		{
			PlayServices.Instance.UnlockAchievement(Achievements.Wise);
		}
		if (num >= 20)
		{
			PlayServices.Instance.UnlockAchievement(Achievements.Conqueror);
		}
	}

	private void SaveMissionData()
	{
		MissionV2[] availableMissions = AvailableMissions;
		foreach (MissionV2 missionV in availableMissions)
		{
			missionV.SaveMissionData();
		}
	}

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
			MissionV2[] availableMissions = AvailableMissions;
			foreach (MissionV2 missionV in availableMissions)
			{
				if (!missionV.IsCompleted)
				{
					CurrentMission = missionV;
					break;
				}
			}
		}
	}

	private void MissionCoinReceived(GameEventArg e)
	{
		PDGameCoinEvent pDGameCoinEvent = e as PDGameCoinEvent;
		if (CurrentMission != null && CurrentMission.MissionType == MissionV2.MISSION_TYPE.COINS)
		{
			PDSaveManager.currentMissionGoldCount += pDGameCoinEvent.amount;
		}
	}

	private void MissionPortalReceived(GameEventArg e)
	{
		PDGameCoinEvent pDGameCoinEvent = e as PDGameCoinEvent;
		if (CurrentMission != null && CurrentMission.MissionType == MissionV2.MISSION_TYPE.PORTALS)
		{
			PDSaveManager.currentMissionGoldCount += pDGameCoinEvent.amount;
		}
	}

	private void MissionHeartReceived(GameEventArg e)
	{
		PDGameCoinEvent pDGameCoinEvent = e as PDGameCoinEvent;
		if (CurrentMission != null && CurrentMission.MissionType == MissionV2.MISSION_TYPE.HEARTS)
		{
			PDSaveManager.currentMissionGoldCount += pDGameCoinEvent.amount;
		}
	}

	private void MissionShieldReceived(GameEventArg e)
	{
		PDGameCoinEvent pDGameCoinEvent = e as PDGameCoinEvent;
		if (CurrentMission != null && CurrentMission.MissionType == MissionV2.MISSION_TYPE.SHIELD)
		{
			PDSaveManager.currentMissionGoldCount += pDGameCoinEvent.amount;
		}
	}

	private void MissionChestReceived(GameEventArg e)
	{
		PDGameCoinEvent pDGameCoinEvent = e as PDGameCoinEvent;
		if (CurrentMission != null && CurrentMission.MissionType == MissionV2.MISSION_TYPE.CHESTS)
		{
			PDSaveManager.currentMissionGoldCount += pDGameCoinEvent.amount;
		}
	}

	private void MissionBadShroomReceived(GameEventArg e)
	{
		PDGameCoinEvent pDGameCoinEvent = e as PDGameCoinEvent;
		if (CurrentMission != null && CurrentMission.MissionType == MissionV2.MISSION_TYPE.BAD_MUSHROOM)
		{
			PDSaveManager.currentMissionGoldCount += pDGameCoinEvent.amount;
		}
	}

	private void MissionGoldShroomReceived(GameEventArg e)
	{
		PDGameCoinEvent pDGameCoinEvent = e as PDGameCoinEvent;
		if (CurrentMission != null && CurrentMission.MissionType == MissionV2.MISSION_TYPE.GOLD_MUSHROOM)
		{
			PDSaveManager.currentMissionGoldCount += pDGameCoinEvent.amount;
		}
	}

	private void MissionFreezeReceived(GameEventArg e)
	{
		PDGameCoinEvent pDGameCoinEvent = e as PDGameCoinEvent;
		if (CurrentMission != null && CurrentMission.MissionType == MissionV2.MISSION_TYPE.FREEZES)
		{
			PDSaveManager.currentMissionGoldCount += pDGameCoinEvent.amount;
		}
	}

	private void MissionDodgeReceived(GameEventArg e)
	{
		PDGameCoinEvent pDGameCoinEvent = e as PDGameCoinEvent;
		if (CurrentMission != null && CurrentMission.MissionType == MissionV2.MISSION_TYPE.DODGES)
		{
			PDSaveManager.currentMissionGoldCount += pDGameCoinEvent.amount;
		}
	}
}

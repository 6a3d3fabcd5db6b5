/*
 * Counts toward requiredLines in one of two modes: one-run missions look only at receivedValue,
 * cumulative ones add storedValue from earlier runs. Completion, status text and reward fields are
 * exposed through the PDMissionTemplate overrides.
 */
using UnityEngine;

public class PDMissionDodges : PDMissionTemplate
{
	public string description;

	public int requiredLines;

	public bool inOneRun;

	public MissionGameType gameType;

	public int receivedValue;

	public int storedValue;

	private bool isCompleted;

	public string rewardItem;

	public int rewardAmount;

	public bool rewarded;

	public override bool wasRewarded()
	{
		return rewarded;
	}

	public override string MissionItem()
	{
		return rewardItem;
	}

	public override int MissionItemValue()
	{
		return rewardAmount;
	}

	public override void SetCompletion(bool complete)
	{
		isCompleted = complete;
	}

	public override bool IsComplete()
	{
		return isCompleted;
	}

	public override void SetStoredValue(int value)
	{
		storedValue = value;
	}

	/// <summary>
	/// Value to persist between runs for cumulative missions; for one-run missions it is 0.
	/// </summary>
	public override int MissionData()
	{
		if (!inOneRun)
		{
			return storedValue + receivedValue;
		}
		return 0;
	}

	public override bool isOneRun()
	{
		return inOneRun;
	}

	public override string MissionDescription()
	{
		return description;
	}

	/// <summary>
	/// Example: requiredLines 50, storedValue 20, two updates of 15 each; a cumulative mission
	/// completes on the second update (50), a one-run mission is not complete yet (30).
	/// </summary>
	public override void UpdateMission(int value)
	{
		receivedValue += value;
		if (inOneRun && requiredLines <= receivedValue)
		{
			isCompleted = true;
		}
		else if (!inOneRun && requiredLines <= storedValue + receivedValue)
		{
			isCompleted = true;
		}
	}

	/// <summary>
	/// Caps the display at the target once complete, for example 60 of 50 shows 50/50.
	/// </summary>
	public override string MissionStatus()
	{
		if (!isCompleted)
		{
			return storedValue + receivedValue + "/" + requiredLines;
		}
		return requiredLines + "/" + requiredLines;
	}
}

/*
 * Applies the same counting rules as PDMissionHearts. Reported amounts accumulate in receivedValue
 * until requiredLines is met, counted either per run or on top of storedValue. Reward data and the
 * rewarded flag are simply returned from the public fields.
 */
using UnityEngine;

public class PDMissionPortals : PDMissionTemplate
{
	public string description;
    public int requiredLines;
    public bool inOneRun;
    public MissionGameType gameType;
    public int receivedValue;
    public int storedValue;
    private bool isCompleted = false;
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

    public override void SetCompletion( bool complete)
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
	public override int MissionData()
	{
		if( inOneRun == false)
		{
			return storedValue+receivedValue;
		}
		else
		{
			return 0;
		}

	}
	
	public override bool isOneRun()
	{
		return inOneRun;
	}

	public override string MissionDescription()
	{
		return description;
		
	}

	public override void UpdateMission(int value)
	{
		// receivedValue only grows here, so a negative value is the only way to lower it.
		receivedValue += value;
		
		if(inOneRun == true)
		{
			if( requiredLines <= receivedValue)
			{
				isCompleted = true;
			}
		}
		else
		{
			// Cumulative missions add the stored total from SetStoredValue to this run's amount
			// before comparing.
			if( requiredLines <= storedValue + receivedValue)
			{
				isCompleted = true;
			}
		}

    }


    public override string MissionStatus()
    {
        if (isCompleted == false)
        {
            return storedValue + receivedValue + "/" + requiredLines;
        }
        else
        {
            // A completed mission always reads full, for example 10/10, even if 12 were counted.
            return requiredLines + "/" + requiredLines;
        }

    }
}

/*
 * Abstract MonoBehaviour base that declares the mission contract: completion, progress updates,
 * stored totals, display text, reward item and amount, and one-run mode.
 */
using UnityEngine;

public abstract class PDMissionTemplate : MonoBehaviour 
{
	public abstract void SetCompletion(bool complete);
	public abstract bool IsComplete();
	public abstract void SetStoredValue(int value);
	public abstract void UpdateMission(int value);
	public abstract int MissionData();
	public abstract string MissionDescription();
	public abstract string MissionStatus();
    public abstract string MissionItem();
    public abstract int MissionItemValue();
    public abstract bool wasRewarded();
	public abstract bool isOneRun();
}

public enum MissionGameType { }

using System.Collections.Generic;
using UnityEngine;

public class AWSManager : MonoBehaviour
{
	public static AWSManager Instance;

	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
	}

	// Stores my best time of each world (and "JUMPER" for the universal mode) under my Facebook id
	public void UploadScores(bool getFriendsScores)
	{
		Dictionary<string, int> scores = new Dictionary<string, int>();
		for (int id = 1; id <= 10; id++)
		{
			MapController.MAP_NAME map = MapController.GetMapName(id);
			scores[map.ToString()] = Mathf.FloorToInt(MapController.Instance.GetTopTime(map));
		}
		scores["JUMPER"] = Mathf.FloorToInt(MapController.Instance.GetTopTime(MapController.MAP_NAME.UNDEFINED, true));
		ScoresTable.Put(FacebookController.Instance.MyProfile.id, scores);

		if (getFriendsScores)
		{
			GetFacebookScores();
		}
	}

	public void GetFacebookScores()
	{
		foreach (FacebookUser friend in FacebookController.Instance.FacebookFriends)
		{
			Dictionary<string, int> scores = ScoresTable.Get(friend.id);
			if (scores != null)
			{
				FacebookController.Instance.UpdateScoreById(friend.id, scores);
			}
		}
		EventManager.TriggerEvent("AWSScoresRetrieved", new GameEventArg());
	}
}

using System.Collections.Generic;
using System.Linq;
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
		ScoresTable.Query(FacebookController.Instance.FacebookFriends.Select(friend => friend.id), OnScoresRetrieved);
	}

	// The server's answer: the friends' scores that it holds
	void OnScoresRetrieved(Dictionary<string, Dictionary<string, int>> scores)
	{
		foreach (KeyValuePair<string, Dictionary<string, int>> friend in scores)
		{
			FacebookController.Instance.UpdateScoreById(friend.Key, friend.Value);
		}
		EventManager.TriggerEvent("AWSScoresRetrieved", new GameEventArg());
	}
}

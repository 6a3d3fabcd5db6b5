/*
 * Wraps Google Play Games sign-in, achievements, leaderboards and score reporting. Awake starts
 * sign-in. A request made while signed out records what was wanted (a pending achievement ID, or a
 * flag to open a UI) and starts sign-in again. OnUserAuthenticated then replays one of these,
 * checking the achievement first, then the achievements UI, then the leaderboard. AlreadyTriedAuth
 * is set once any sign-in attempt finishes; after that, achievements and scores stop retrying
 * sign-in, while the UI methods still retry.
 */
using System;
using UnityEngine;

public class PlayServices : MonoBehaviour {

	public static PlayServices Instance;

	/// <summary>
	/// Set whether sign-in succeeded or failed.
	/// </summary>
	public bool AlreadyTriedAuth;

	private bool isOppeningLeaderboard;

	private bool isOppeningAchievements;

	/// <summary>
	/// An empty string means nothing is pending. A later unlock request made before the first
	/// sign-in attempt finishes overwrites it.
	/// </summary>
	private string achievementToReportAfterLogin = string.Empty;

	void Awake()
	{
		if(Instance == null)
			Instance = this;

		GooglePlayGames.PlayGamesPlatform.Instance.Authenticate(OnUserAuthenticated);
	}

	public string GetUserId()
	{
		return string.Empty;
	}

	private static Action<bool> rn;

	/// <summary>
	/// Only one pending action runs per successful sign-in. A pending achievement takes priority,
	/// and the UI flags stay set until their Show method succeeds.
	/// </summary>
	void OnUserAuthenticated(bool success)
	{
		if (success)
		{
			//If there was any achievement to report then unlock it
			if(this.achievementToReportAfterLogin != string.Empty)
			{			
				this.UnlockAchievement(this.achievementToReportAfterLogin);
				this.achievementToReportAfterLogin = string.Empty;
			}
			//Else if the user was oppening achievements then open it
			else if(isOppeningAchievements)
			{
				ShowAchievements ();
			}
			//Else if the user was oppening leaderboard then open it
			else if(isOppeningLeaderboard)
			{
				ShowLeaderboard ();
			}
		}

		// Set even on failure, so UnlockAchievement and ReportScore won't start sign-in again.
		this.AlreadyTriedAuth = true;
	}

	public void ShowLeaderboard()
	{
		if (GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated())
		{
			GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI();
			this.isOppeningLeaderboard = false;
		}
		else
		{
			// The flag lets OnUserAuthenticated open the leaderboard once sign-in succeeds.
			this.isOppeningLeaderboard = true;
			GooglePlayGames.PlayGamesPlatform.Instance.Authenticate(OnUserAuthenticated);
		}
	}

	public void ShowAchievements()
	{
		if (GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated())
		{
			GooglePlayGames.PlayGamesPlatform.Instance.ShowAchievementsUI();
			this.isOppeningAchievements = false;
		}
		else
		{
			this.isOppeningAchievements = true;
			GooglePlayGames.PlayGamesPlatform.Instance.Authenticate(OnUserAuthenticated);
		}
	}

	public void UnlockAchievement(string achievementID)
	{
		try
		{
			if(GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated())
			{
				// Progress 100 marks the achievement as fully unlocked.
				GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress(achievementID, 100f, this.OnAchievementUnlocked);
			}
			else
			{
				// Once a sign-in attempt has finished, unlocks made while signed out are dropped.
				if(!this.AlreadyTriedAuth)
				{
					this.achievementToReportAfterLogin = achievementID;
					GooglePlayGames.PlayGamesPlatform.Instance.Authenticate(OnUserAuthenticated);
				}
			}
		}
		catch
		{

		}
	}

	private void ReportAchievementFailsafe(string achieveId)
	{

	}

	public void ReportScore(long score)
	{
        // The map and mode are read before any asynchronous call, so the score goes to the
        // leaderboard for this round even if the map changes before a callback runs.
        MapController.MAP_NAME map = MapController.Instance.CurrentMap;
        bool isPlayingUniversal = PDSaveManager.IsPlayingEndless;
		try
		{
            if (GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated())
			{
                GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(score, Leaderboards.GetLeaderboardIdByMapName(map, isPlayingUniversal), (success) => {
					if(success)
					{
						UnityEngine.Debug.Log("PLAYSERVICE: Score has been reported");
					}
					else
					{
						UnityEngine.Debug.Log("PLAYSERVICE: Failed to report score");
					}
				});
			}
			else
			{
				if(!this.AlreadyTriedAuth)
				{
					GooglePlayGames.PlayGamesPlatform.Instance.Authenticate((success) => {
						// If sign-in fails, the score is not reported.
						if(success)
						{
							GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(score, Leaderboards.GetLeaderboardIdByMapName(map, isPlayingUniversal), (reportsuccess) => {
								if(reportsuccess)
								{
									UnityEngine.Debug.Log("PLAYSERVICE: Score has been reported");
								}
								else
								{
									UnityEngine.Debug.Log("PLAYSERVICE: Failed to report score");
								}
							});
						}
					});
				}
			}
		}
		catch
		{

		}
	}

	private void OnAchievementUnlocked(bool success)
	{
		if (success)
		{
		}
	}

	/// <summary>
	/// Same replay order as OnUserAuthenticated, with log messages added for success and failure.
	/// </summary>
	private void GCProcessAuthentication(bool success)
	{
		if (success)
		{
			UnityEngine.Debug.Log("Authenticated Game Center");
			//If there was any achievement to report then unlock it
			if(this.achievementToReportAfterLogin != string.Empty)
			{			
				this.UnlockAchievement(this.achievementToReportAfterLogin);
				this.achievementToReportAfterLogin = string.Empty;
			}
			//Else if the user was oppening achievements then open it
			else if(isOppeningAchievements)
			{
				ShowAchievements ();
			}
			//Else if the user was oppening leaderboard then open it
			else if(isOppeningLeaderboard)
			{
				ShowLeaderboard ();
			}
		}
		else
		{
			UnityEngine.Debug.Log("Failed to authenticate with Game Center.");
		}

		this.AlreadyTriedAuth = true;
	}
}

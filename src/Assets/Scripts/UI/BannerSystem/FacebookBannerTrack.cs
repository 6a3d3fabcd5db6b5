/*
 * Shows a Facebook leaderboard banner. When the player is not logged in, it shows a connect button
 * that offers a one-time coin bonus. When logged in, it ranks the player and any friends with
 * loaded pictures by score for the current map or endless mode, and fills up to five boxes.
 * UpdateTrack rebuilds everything from FacebookController state. It runs on enable, whenever
 * AWSScoresRetrieved fires, and on a connect click that doesn't start a login.
 * FacebookGetProfilesComplete switches to the logged-in layout and shows the loader until the
 * scores event triggers the rebuild that hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;
using TapjoyUnity;

public class FacebookBannerTrack : MonoBehaviour
{
	/// <summary>
	/// Coins granted on the first successful login, shown on the connect button as "+100" until
	/// then.
	/// </summary>
	public const int 	CONNECT_COIN_PRICE = 100;

	public Transform ConnectContainer;
	public Transform FriendsContainer;
	/// <summary>
	/// Needs at least five entries, since UpdateTrack fills or hides boxes 0 to 4. In each box,
	/// children 0, 1 and 2 hold the avatar Image, the name Text and the score Text.
	/// </summary>
	public Transform[] FriendBoxes;
	/// <summary>
	/// SetProfileBoxData never destroys this sprite when it replaces a box's avatar.
	/// </summary>
	public Sprite DefaultAvatar;
	public Transform Loader;
	public Transform ConnectPriceInButton;
	public Text ConnectPriceInButtonAmount;


	/// <summary>
	/// Builds the banner from current state, then listens for profile, login and score events until
	/// disabled.
	/// </summary>
	void OnEnable()
	{
		UpdateTrack();

		EventManager.StartListening("FacebookGetProfilesComplete", FacebookGetProfilesComplete);
		EventManager.StartListening("FacebookLoginComplete", FacebookLoginComplete);
		EventManager.StartListening("AWSScoresRetrieved", AWSScoresRetrieved);
	}

	void OnDisable()
	{
		EventManager.StopListening("FacebookGetProfilesComplete", FacebookGetProfilesComplete);
		EventManager.StopListening("FacebookLoginComplete", FacebookLoginComplete);

		EventManager.StopListening("AWSScoresRetrieved", AWSScoresRetrieved);
	}

	/// <summary>
	/// Needs the SDK to be initialized; login state only changes which panel UpdateTrack shows.
	/// </summary>
	public bool CanShow()
	{
		return FacebookController.Instance.IsInitialized();
	}

	/// <summary>
	/// Shortens a display name to fit a box. With two or more words only the first two are kept; a
	/// single word longer than 17 characters is cut to 16.
	/// </summary>
	private string ParseFbName(string original)
	{
		string[] list = original.Split(" ".ToCharArray());
		string final = string.Empty;

		if(list.Length > 1)
		{
			final = list[0] + " ";
			// When the first word plus its space exceeds 9 characters, the second word's limit
			// becomes 18 minus that length. For example, "Christopher " (12) leaves 6, so a longer
			// second word is cut to its first 5 characters.
			if(final.Length > 9)
			{
				int remainingOverhead = 9 - final.Length;
				int secondWordMax = 9 + remainingOverhead;
				if(list[1].Length > secondWordMax)
				{
					final += list[1].Substring(0, Mathf.Max(0, secondWordMax - 1));
				}
				else
				{
					final += list[1];
				}
			}
			else if(list[1].Length > 9)
			{
				// Short first word but a second word over 9 characters: keep its first 8.
				final += list[1].Substring(0, 8);
			}
			else
			{
				final += list[1];
			}
		}
		else
		{
			if(original.Length > 17)
			{
				final = original.Substring(0, 16);
			}
			else
			{
				final = original;
			}
		}

		return final;
	}

	private void UpdateTrack()
	{
		// Hides the loader shown by FacebookGetProfilesComplete; nothing else changes if the SDK
		// isn't initialized.
		Loader.gameObject.SetActive(false);

		if(FacebookController.Instance.IsInitialized())
		{
			RectTransform bgRect = transform.GetComponent<TrackAnimator>().background.GetComponent<RectTransform>();
			if(FacebookController.Instance.IsLoggedIn())
			{
				ConnectContainer.gameObject.SetActive(false);
				// Logged-in layout: moved down 50 with a 300-high background to fit the friend
				// boxes, matching FacebookGetProfilesComplete.
				transform.localPosition = new Vector3(0, -50f, 0);
				bgRect.sizeDelta = new Vector2(bgRect.sizeDelta.x, 300);

				// Parallel lists kept in ascending score order; index i of one belongs to index i
				// of the other.
				List<FacebookUser> sortedList = new List<FacebookUser>();
				List<int> sortedScoresList = new List<int>();
				int myScore = 0;

				if(FacebookController.Instance.MyProfile != null && FacebookController.Instance.MyProfile.texturePicture == null)
				{
					Debug.Log("FACEBOOK BANNER MY PICTURE NULL");
				}

				// The player is only ranked when their picture is loaded. Their score is the
				// rounded top time for the current map, or for endless mode.
				if(FacebookController.Instance.MyProfile != null && FacebookController.Instance.MyProfile.texturePicture != null)
				{
					if(PDSaveManager.IsPlayingEndless)
					{
						myScore = Mathf.RoundToInt(MapController.Instance.GetTopTime(MapController.MAP_NAME.UNDEFINED, true));
					}
					else
					{
						myScore = Mathf.RoundToInt(MapController.Instance.GetTopTime(MapController.Instance.CurrentMap, false));
					}

					sortedList.Add(FacebookController.Instance.MyProfile);
					sortedScoresList.Add(myScore);
				}

				Debug.Log("FACEBOOK BANNER CHECK FRIENDS SCORE");
				if(FacebookController.Instance.FacebookFriends != null && FacebookController.Instance.FacebookFriends.Count > 0)
				{
					Debug.Log("FACEBOOK FRIENDS FOR BANNER: " + FacebookController.Instance.FacebookFriends.Count);
					foreach(FacebookUser friend in FacebookController.Instance.FacebookFriends)
					{
						// A friend's score comes from their Scores dictionary, keyed "JUMPER" in
						// endless mode and by the current map name otherwise; a missing dictionary
						// or key counts as 0.
						int score = 0;
						if(friend.Scores != null)
						{
							if(PDSaveManager.IsPlayingEndless)
							{
								if(friend.Scores.ContainsKey("JUMPER"))
								{
									score = friend.Scores["JUMPER"];
								}
							}
							else if(friend.Scores.ContainsKey(MapController.Instance.CurrentMap.ToString()))
							{
								score = friend.Scores[MapController.Instance.CurrentMap.ToString()];
							}
						}

						if(friend.texturePicture != null)
						{
							if(sortedList.Count == 0)
							{
								sortedList.Add(friend);
								sortedScoresList.Add(score);
							}
							else
							{
								// Insertion sort: the friend goes before the first entry with an
								// equal or higher score, or at the end if every score is lower.
								// For example, [10, 30] plus a new 30 gives [10, 30(new), 30].
								for(int i = 0; i < sortedList.Count; i++)
								{
									if(score <= sortedScoresList[i])
									{
										sortedScoresList.Insert(i, score);
										sortedList.Insert(i, friend);
										break;
									}
									else if(i == sortedList.Count - 1)
									{
										sortedScoresList.Add(score);
										sortedList.Add(friend);
										break;
									}
								}
							}
						}
						else
						{
							Debug.Log("FACEBOOK BANNER FRIEND PICTURE NULL");
						}
					}
				}
					
				Debug.Log("FACEBOOK BANNER SORTED LIST TOTAL COUNT: " + sortedScoresList.Count);

				// Over five entries: trim to a five-entry window around the player, normally two
				// above and two below.
				if(sortedList.Count > 5)
				{
					int myIndex = 0;
					if(FacebookController.Instance.MyProfile != null)
					{
						for(int i = 0; i < sortedList.Count; i++)
						{
							if(sortedList[i].id == FacebookController.Instance.MyProfile.id)
							{
								myIndex = i;
								break;
							}
						}

						Debug.Log("FACEBOOK BANNER SORTED LIST MY INDEX: " + myIndex.ToString());

						int countAbove = 2;
						int countBelow = 2;

						// Near either end the window shifts. myIndex 0 gives 0 above and 4 below,
						// and 1 gives 1 and 3. With 8 entries, index 7 gives 4 above and 0 below,
						// and index 6 gives 3 and 1.
						if(myIndex < 2)
						{
							countAbove -= 2 - myIndex;
							countBelow += 2 - myIndex;
						}
						else if(myIndex > sortedList.Count - 3)
						{
							countAbove += (sortedList.Count - myIndex - 3) * -1;
							countBelow -= (sortedList.Count - myIndex - 3) * -1;
						}

						// For example, 8 entries with myIndex 4 remove indices 0-1, leaving 6 with
						// the player at 2; the trailing removal then drops the last one.
						if(myIndex - countAbove > 0)
						{
							sortedList.RemoveRange(0, myIndex - countAbove);
						}

						// Looked up again because the front removal shifted indices. If the player
						// has no entry (no picture), myIndex stays 0 and the first five are kept.
						for(int i = 0; i < sortedList.Count; i++)
						{
							if(sortedList[i].id == FacebookController.Instance.MyProfile.id)
							{
								myIndex = i;
								break;
							}
						}

						if(sortedList.Count - countBelow - myIndex - 1 > 0)
						{
							sortedList.RemoveRange(myIndex + 1 + countBelow, sortedList.Count - countBelow - myIndex - 1);	
						}
					}
					else
					{
						// Without a profile, the last five (highest scores) are kept.
						sortedList.RemoveRange(0, sortedList.Count - 5);
					}
				}

				// Boxes past the entry count are hidden, so fewer than five players leave slots
				// switched off.
				for(int i = 0; i < 5; i++)
				{
					Transform box = FriendBoxes[i];
					Debug.Log("FACEBOOK BANNER SORTED LIST BOX: " + box.name);
					if(sortedList.Count > i)
					{
						Debug.Log("FACEBOOK BANNER SORTED LIST BOX STEP 1");
						// The player's own box takes its score text from MapController rather than
						// a Scores dictionary.
						if(FacebookController.Instance.MyProfile != null && sortedList[i].id == FacebookController.Instance.MyProfile.id)
						{
							Debug.Log("FACEBOOK BANNER SORTED LIST BOX STEP 2");
							Texture2D friendPic = FacebookController.Instance.MyProfile.texturePicture;
							string myScoreString;
							if(PDSaveManager.IsPlayingEndless)
							{
								myScoreString = MapController.Instance.GetTopTime(MapController.MAP_NAME.UNDEFINED, true).ToString("0");
							}
							else
							{
								myScoreString = MapController.Instance.GetTopTime(MapController.Instance.CurrentMap, false).ToString("0");
							}

							Debug.Log("FACEBOOK BANNER SORTED LIST PUT BOX: " + box.name + " " + myScoreString);

							// A new sprite is created on every update; SetProfileBoxData destroys
							// the one it replaces unless it is DefaultAvatar.
							SetProfileBoxData(box, Sprite.Create(friendPic, new Rect(0,0, friendPic.width, friendPic.height), new Vector2(0.5f, 0.5f), 1f), ParseFbName(FacebookController.Instance.MyProfile.name), myScoreString);
							Debug.Log("FACEBOOK BANNER SORTED LIST BOX STEP 3");
						}
						else
						{
							Debug.Log("FACEBOOK BANNER SORTED LIST BOX STEP 4");
							Texture2D friendPic = null;
							if(sortedList[i].texturePicture != null)
							{
								friendPic = sortedList[i].texturePicture;
							}
							Debug.Log("FACEBOOK BANNER SORTED LIST BOX STEP 5");
							string scoreString = "0";
							if(sortedList[i].Scores != null)
							{
								Debug.Log("FACEBOOK BANNER SORTED LIST BOX STEP 6");
								if(PDSaveManager.IsPlayingEndless)
								{
									if(sortedList[i].Scores.ContainsKey("JUMPER"))
									{
										scoreString = sortedList[i].Scores["JUMPER"].ToString();
									}
								}
								else if(sortedList[i].Scores.ContainsKey(MapController.Instance.CurrentMap.ToString()))
								{
									scoreString = sortedList[i].Scores[MapController.Instance.CurrentMap.ToString()].ToString();
								}
								
								Debug.Log("FACEBOOK BANNER SORTED LIST BOX STEP 7");
							}

							Debug.Log("SORTED LIST PUT BOX: " + box.name + " " + scoreString);
							SetProfileBoxData(box, Sprite.Create(friendPic, new Rect(0,0, friendPic.width, friendPic.height), new Vector2(0.5f, 0.5f), 1f), ParseFbName(sortedList[i].name), scoreString);
						}

						box.gameObject.SetActive(true);
					}
					else
					{
						box.gameObject.SetActive(false);
					}
				}
				FriendsContainer.gameObject.SetActive(true);
			}
			else
			{
				// Logged out: the coin badge on the connect button shows only until the login
				// bonus has been granted.
				if(PlayerPrefs.HasKey("FACEBOOK_CONNECT_PRICE_GIVEN"))
				{
					ConnectPriceInButton.gameObject.SetActive(false);
				}
				else
				{
					ConnectPriceInButtonAmount.text = "+" + CONNECT_COIN_PRICE.ToString();
					ConnectPriceInButton.gameObject.SetActive(true);
				}

				// Connect layout: default position and a 200-high background.
				transform.localPosition = Vector3.zero;
				bgRect.sizeDelta = new Vector2(bgRect.sizeDelta.x, 200);

				Loader.gameObject.SetActive(false);
				FriendsContainer.gameObject.SetActive(false);
				ConnectContainer.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Swaps the avatar only when one is given, destroying the previous sprite unless it is
	/// DefaultAvatar. Name and score text are always set.
	/// </summary>
	void SetProfileBoxData(Transform box, Sprite avatar, string name, string top)
	{
		if(avatar != null)
		{
			Image picture = box.GetChild(0).GetComponent<Image>();
			if(picture.sprite != DefaultAvatar)
			{
				Destroy(picture.sprite);
			}
			picture.sprite = avatar;
		}

		box.GetChild(1).GetComponent<Text>().text = name;
		box.GetChild(2).GetComponent<Text>().text = top;
	}

	public void Connect()
	{
		SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_click, 0.5f);

		// The 0.2 s Invoke lets the click sound play first. ConnectDelayed is found by name, so
		// renaming it breaks this call.
		Invoke("ConnectDelayed", 0.2f);

		Tapjoy.TrackEvent("banner_system", "banner_clicked", BannerSystem.TRACK_TYPE.FACEBOOK.ToString(), null, 0L);
	}

	/// <summary>
	/// Starts a login only when initialized and logged out; otherwise it just rebuilds the banner.
	/// </summary>
	private void ConnectDelayed()
	{
		if(FacebookController.Instance.IsInitialized())
		{
			if(!FacebookController.Instance.IsLoggedIn())
			{
				FacebookController.Instance.CallLogin();
			}
			else
			{
				UpdateTrack();
			}
		}
		else
		{
			UpdateTrack();
		}
	}

	void FacebookLoginComplete(GameEventArg evt)
	{
		// The PlayerPrefs key, saved at once, keeps the bonus to a single grant across sessions.
		if(FacebookController.Instance.IsLoggedIn() && !PlayerPrefs.HasKey("FACEBOOK_CONNECT_PRICE_GIVEN"))
		{
			PlayerPrefs.SetInt("FACEBOOK_CONNECT_PRICE_GIVEN", 1);
			PlayerPrefs.Save();

			PDSaveManager.Coins += CONNECT_COIN_PRICE;
			EventManager.TriggerEvent("PDCoinReceived", new PDGameCoinEvent{amount = CONNECT_COIN_PRICE, source = "FACEBOOK_LOGIN"});
			SoundController.Instance.PlayEffect(SoundController.Instance.snd_coin, 1f);

			ConnectPriceInButton.gameObject.SetActive(false);
		}
	}

	void AWSScoresRetrieved(GameEventArg evt)
	{
		UpdateTrack();
	}

	/// <summary>
	/// Profiles are in but scores are not: apply the logged-in layout and show the loader until
	/// AWSScoresRetrieved runs UpdateTrack, which hides it.
	/// </summary>
	void FacebookGetProfilesComplete(GameEventArg evt)
	{
		ConnectContainer.gameObject.SetActive(false);
		transform.localPosition = new Vector3(0, -50f, 0);
		RectTransform bgRect = transform.GetComponent<TrackAnimator>().background.GetComponent<RectTransform>();
		bgRect.sizeDelta = new Vector2(bgRect.sizeDelta.x, 300);
		Loader.gameObject.SetActive(true);
	}
}

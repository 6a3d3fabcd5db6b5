/*
 * Wraps the Facebook SDK lifecycle: it initialises on Start, logs in with read permissions,
 * fetches the player's own profile and then up to 50 friends, and downloads each profile picture
 * in a coroutine. Each stage announces itself through EventManager events with a null argument. A
 * successful profile fetch starts the friend fetch and a score upload through AWSManager, and a
 * successful friend fetch asks AWSManager for friend scores. Every SDK result first passes through
 * HandleResultError, where a null return means success.
 */
using Facebook.MiniJSON;
using Facebook.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Unity does not serialize Dictionary fields, so Scores exists only at runtime.
/// </summary>
[System.Serializable]
public class FacebookUser
{
    public string id;
    public string name;
    public string profilePictureUrl;
    public Texture2D texturePicture;
    public Dictionary<string, int> Scores;
}

public class FacebookController : MonoBehaviour
{
    public static FacebookController Instance;

    /// <summary>
    /// Replaced by a new list on each successful friend fetch. It is null after logout and before
    /// the first fetch.
    /// </summary>
    public List<FacebookUser> FacebookFriends; // OTHER PEOPLE IN THE GAME
    public FacebookUser MyProfile;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        // Keeps the parent object alive across scenes, so this component must sit under a parent.
        // This also happens for duplicate instances.
        DontDestroyOnLoad(transform.parent.gameObject);
    }
    // Use this for initialization
    void Start()
    {
        FB.Init(OnInitComplete);
    }

    private void OnInitComplete()
    {
        Debug.Log("FACEBOOK INIT");
        // Raised before the login check, so listeners hear about init even when logged out.
        EventManager.TriggerEvent("FacebookInitComplete", null);
        if (FB.IsLoggedIn)
        {
            GetMyProfile();
        }
    }

    private void OnLoginComplete(IResult result)
    {
        Debug.Log("FACEBOOK LOGIN COMPLETE");
        // The profile fetch and achievement happen only on success, but the completion event fires
        // either way, so listeners must check IsLoggedIn themselves.
        if (HandleResultError(result) == null)
        {
            GetMyProfile();
            PlayServices.Instance.UnlockAchievement(Achievements.SocialDodger);
        }

        EventManager.TriggerEvent("FacebookLoginComplete", null);
    }


    private void GetFriends()
    {
        Debug.Log("FACEBOOK GET FRIENDS");
        FB.API("me/friends?fields=id,name,picture&limit=50", HttpMethod.GET, OnGetFriendsComplete);
    }

    private void OnGetFriendsComplete(IResult result)
    {
        if (HandleResultError(result) == null)
        {
            var dict = Json.Deserialize(result.RawResult) as Dictionary<string, object>;
            // A response without "data" leaves the previous friend list untouched but still
            // requests scores.
            if (dict.ContainsKey("data"))
            {
                FacebookFriends = new List<FacebookUser>();
                List<object> list = dict["data"] as List<object>;
                foreach (var item in list)
                {
                    Dictionary<string, object> profile = item as Dictionary<string, object>;
                    FacebookUser fbuser = ParseProfileData(profile);

                    FacebookFriends.Add(fbuser);
                }
                Debug.Log("FACEBOOK FOUND FRIENDS: " + FacebookFriends.Count);
            }
            AWSManager.Instance.GetFacebookScores();
        }
        // Raised on error as well.
        EventManager.TriggerEvent("FacebookGetProfilesComplete", null);



    }

    /// <summary>
    /// Returns null on success, otherwise a message. A cancelled result uses its RawResult as the
    /// message.
    /// </summary>
    private string HandleResultError(IResult result)
    {
        if (result == null)
        {
            Debug.Log("FACEBOOK ERROR: NULL");
            return "Invalid Facebook response";
        }

        if (!String.IsNullOrEmpty(result.Error))
        {
            Debug.Log("FACEBOOK ERROR: " + result.Error);
            return result.Error;
        }

        if (result.Cancelled)
        {
            Debug.Log("FACEBOOK CANCELLED: " + result.RawResult);
            return result.RawResult;
        }

        return null;
    }

    /// <summary>
    /// Expects picture data shaped as picture → data → url. Every nested entry that holds a "url"
    /// starts a download. The user is returned before its picture arrives, so texturePicture fills
    /// in later.
    /// </summary>
    private FacebookUser ParseProfileData(Dictionary<string, object> profile)
    {
        FacebookUser user = new FacebookUser();

        foreach (KeyValuePair<string, object> o in profile)
        {
            if (o.Key == "name")
            {
                user.name = o.Value.ToString();
            }
            if (o.Key == "id")
            {
                user.id = o.Value.ToString();
            }
            if (o.Key == "picture")
            {
                Dictionary<string, object> pictureData = o.Value as Dictionary<string, object>;
                foreach (KeyValuePair<string, object> data in pictureData)
                {
                    Dictionary<string, object> dict = data.Value as Dictionary<string, object>;
                    if (dict.ContainsKey("url"))
                    {
                        user.profilePictureUrl = dict["url"].ToString();
                        StartCoroutine(GetPictureFromProfile(user.profilePictureUrl, user));
                    }
                }
            }
        }
        return user;

    }

    private IEnumerator GetPictureFromProfile(string url, FacebookUser user)
    {
        yield return new WaitForEndOfFrame();
        WWW www = new WWW(url);
        yield return www;
        // LoadImageIntoTexture resizes the texture to the downloaded image, so 128x128 is only an
        // initial size.
        Texture2D textFb2 = new Texture2D(128, 128,TextureFormat.RGB24,false);
        yield return url;
        www.LoadImageIntoTexture(textFb2);
        user.texturePicture = textFb2;
        // After logout MyProfile is null, so late downloads stop here, having set only the user
        // object they were given.
        if (MyProfile == null)
        {
            yield break;
        }
        // Copies the texture to the stored entry with the same id, which also covers a matching
        // entry that is a different object from user.
        if (user.id == MyProfile.id)
        {
            MyProfile.texturePicture = user.texturePicture;
            Debug.Log("FACEBOOK FOUND MY PROFILE PICTURE");
        }else
        {
            foreach (FacebookUser frUser in FacebookFriends)
            {
                if (frUser.id == user.id)
                {
                    frUser.texturePicture = user.texturePicture;
                }
            }
        }

    }

    

    private void GetMyProfile()
    {
        /* make the API call */
        Debug.Log("FACEBOOK GET PROFILE");
        FB.API("/me?fields=id,name,picture", HttpMethod.GET, OnGetMyProfileComplete);
    }


    private void OnGetMyProfileComplete(IResult result)
    {
        Debug.Log("FACEBOOK GET PROFILE RESPONSE");
        if (HandleResultError(result) == null)
        {
            Dictionary<string, object> profile = Json.Deserialize(result.RawResult) as Dictionary<string, object>;
            // MyProfile is assigned before friends are requested, so friends' picture downloads
            // can compare ids against it.
            MyProfile = ParseProfileData(profile);
            GetFriends();
            AWSManager.Instance.UploadScores(false);

        }

    }




    public void CallLogout()
    {
        Debug.Log("FACEBOOK LOGOUT");
        FB.LogOut();
        // Local state is cleared at once, without waiting on the SDK.
        FacebookFriends = null;
        MyProfile = null;
        EventManager.TriggerEvent("FacebookLogoutComplete", null);
    }

    /// <summary>
    /// Updates the first friend with a matching id; unknown ids and a null list are ignored.
    /// </summary>
    public void UpdateScoreById(string id, Dictionary<string, int> score)
    {
        if (FacebookFriends != null)
        {
            foreach (FacebookUser fr in FacebookFriends)
            {
                if (fr.id == id)
                {
                    fr.Scores = score;
                    break;
                }
            }
        }
        
    }

    public bool IsLoggedIn()
    {
        return FB.IsLoggedIn;
    }

    public bool IsInitialized()
    {
        return FB.IsInitialized;
    }

    public void CallLogin()
    {
        Debug.Log("FACEBOOK CALL LOGIN");
        List<string> perms = new List<string>()
        {
            "public_profile",
            "email",
            "user_friends"
        };

        // OnLoginComplete receives every outcome: success, error or cancel.
        FB.LogInWithReadPermissions(perms, OnLoginComplete);
    }
}

/*
 * Registers with OneSignal at startup, keeps the device's user id when the plugin reports it, and
 * schedules a templated notification to that id a given number of minutes ahead. Received
 * notifications are only logged.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//handles notifications delivered to the user by push
public class PushNotificationsControl : MonoBehaviour {

    private const string FREE_GIFT_TEMPLATE_ID = "YOUR_ONESIGNAL_TEMPLATE_ID";
    public static PushNotificationsControl Instance;
    public string userId;

    void Awake()
    {
        if (Instance == null) Instance = this;
    }
    //instantiates the Push Notifications plugin
    //Enter your OneSignal setting here
    void Start()
    {
        OneSignal.Init("YOUR_ONESIGNAL_APP_ID",
        "YOUR_GOOGLE_PROJECT_NUMBER",
        HandleNotification, false);
        // The id arrives later through IdsAvailable, so userId stays null until that callback
        // runs.
        OneSignal.GetIdsAvailable(IdsAvailable);
    }

    //Gets called when the user id and push token become available
    private void IdsAvailable(string userID, string pushToken)
    {        
        userId = userID;
        print("UserID:" + userID);
        print("pushToken:" + pushToken);
    }

    //Gets called when the player opens the notification.
    private static void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive)
    {
        Debug.Log("PUSH NOTIF: " + message);
        Debug.Log("PUSH NOTIF active status:" + isActive);
    }
   
    IEnumerator ScheduleNotificationDelayed(int minutes, float delay)
    {
        yield return new WaitForSeconds(delay);
        // Copies the field when the coroutine resumes, so the id that is current at posting time
        // is used.
        string userId = this.userId;
        var notification = new Dictionary<string, object>();
        notification["template_id"] = FREE_GIFT_TEMPLATE_ID;
        notification["include_player_ids"] = new List<string>() { userId }; ;
        notification["small_icon"] = string.Empty;
        notification["large_icon"] = string.Empty;

        // The delivery time is the UnbiasedTime clock plus the given minutes, in the universal
        // full date/time format; a value of 30 yields a time half an hour ahead.
        notification["send_after"] = UnbiasedTime.Instance.Now().AddMinutes(minutes).ToString("U");
           
        Debug.Log("PUSH NOTIF: Current time: " + UnbiasedTime.Instance.Now().ToString("U"));
        Debug.Log("PUSH NOTIF: Scheduling for " + UnbiasedTime.Instance.Now().AddMinutes(minutes).ToString("U"));
        Debug.Log("PUSH NOTIF: posting for " + userId);

        // The result of the request arrives in one of the two delegates and is only logged.
        OneSignal.PostNotification(notification,
        delegate (Dictionary<string, object> responseSuccess) {
            Debug.Log("PUSH NOTIF: Success posting notification");
            Debug.Log(responseSuccess);
        },
            delegate (Dictionary<string, object> responseFailure) {
                Debug.Log("PUSH NOTIF: Failure posting notification:");
                Debug.Log(responseFailure);
            });
    }

    public void ScheduleNotifyFreeGift(int minutes)
    {
        // Runs as a coroutine on this component, so it stops if the object is disabled or
        // destroyed before it posts.
        StartCoroutine(ScheduleNotificationDelayed(minutes, 0f));
    }
}

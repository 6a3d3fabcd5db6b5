/*
 * Persistent service object that survives scene loads. It counts app sessions in PlayerPrefs,
 * accumulates SessionTime and polls for joysticks every five seconds. While a controller is
 * connected, Update makes sure the UI event system has an active selected object, falling back to
 * the first registered Selectable, so gamepad navigation always has a starting point. Start calls
 * into UnbiasedTime.Instance and CharacterControl.Instance, so both must exist by then.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.SocialPlatforms.Impl;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CoreServices : MonoBehaviour
{
	public static CoreServices Instance;

    //Other things
    public bool OpenStoreOnStartMainMenu = false;
    public NativeShare Share;

    public bool IsControllerConnected;

    public float SessionTime = 0;

    // Use this for initialization
    void Awake()
    {
        if(Instance == null)
        {
            Instance = this;
            Debug.Log("CORE SERVICES INITIALIZED");
        }
        // Runs for duplicates too, so a second copy is also kept across loads.
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        PDSaveManager.dateLastSessionStart = UnbiasedTime.Instance.Now();

        // A missing key means the first launch, so the count starts at 1.
        if (PlayerPrefs.HasKey("SESSIONS_SO_FAR"))
        {
            PlayerPrefs.SetInt("SESSIONS_SO_FAR", PlayerPrefs.GetInt("SESSIONS_SO_FAR") + 1);
        }
        else
        {
            PlayerPrefs.SetInt("SESSIONS_SO_FAR", 1);
        }

        // Limited-offer flags are cleared on every app start.
        CharacterControl.Instance.ResetLimitedTimeOffers();
        StartCoroutine(CheckForControllers());
	}

    IEnumerator CheckForControllers()
    {
        while (true)
        {
            string[] controllers = Input.GetJoystickNames();
            // State changes only on transitions, so each connect or disconnect is logged once.
            if (!IsControllerConnected && controllers.Length > 0)
            {
                IsControllerConnected = true;
                Debug.Log("Controller Connected");
            }
            else if (IsControllerConnected && controllers.Length == 0)
            {
                IsControllerConnected = false;
                Debug.Log("Controller Disconnected");
            }

            // A connect or disconnect can go unnoticed for up to five seconds.
            yield return new WaitForSeconds(5);
        }
    }

    public bool HasController()
    {
        return IsControllerConnected;
    }

    void Update()
    {
        // Time.deltaTime is scaled, so SessionTime slows or stops when Time.timeScale changes.
        SessionTime += Time.deltaTime;

        // Magic method for handling selection through controller
        if (HasController())
        {
            if (EventSystem.current.currentSelectedGameObject != null)
            {
                // A selected object that has become inactive, for example on a closed panel, is
                // replaced by the first selectable.
                if (!EventSystem.current.currentSelectedGameObject.activeInHierarchy && Selectable.allSelectables.Count > 0)
                {
                    EventSystem.current.SetSelectedGameObject(Selectable.allSelectables[0].gameObject);
                    Debug.Log("CONTROLLER FAILSAFE 1: " + EventSystem.current.currentSelectedGameObject.name);
                }
            } else
            {
                if (Selectable.allSelectables.Count > 0)
                {
                    EventSystem.current.SetSelectedGameObject(Selectable.allSelectables[0].gameObject);
                    Debug.Log("CONTROLLER FAILSAFE 2: " + EventSystem.current.currentSelectedGameObject.name);
                }
            }
        }
    }
}

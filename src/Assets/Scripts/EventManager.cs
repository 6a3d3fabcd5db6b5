/*
 * String-keyed event hub. Listeners register under a name, each name lazily gets its own
 * UnityEvent, and TriggerEvent invokes every listener for that name, doing nothing when none is
 * registered. All three static methods reach the dictionary through the instance set in Awake, so
 * they depend on Awake having run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class GameEventArg
{

}

/// <summary>
/// The type parameter named GameEventArg shadows the class of that name; it is used only with that
/// class.
/// </summary>
public class GameUnityEvent<GameEventArg> : UnityEvent<GameEventArg>
{
}

public class EventManager : MonoBehaviour
{
	private Dictionary<string, GameUnityEvent<GameEventArg>> eventDictionary;
	/// <summary>
	/// Mirrors instance. Only StopListening checks it, returning silently when no manager exists.
	/// </summary>
	private static EventManager eventManager;
	public static EventManager instance;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
			eventManager = instance;
			eventManager.Init();
		}
		DontDestroyOnLoad(gameObject);
	}

	void Init()
	{
		if (eventDictionary == null)
		{
			eventDictionary = new Dictionary<string, GameUnityEvent<GameEventArg>>();
		}
	}

	public static void StartListening(string eventName, UnityAction<GameEventArg> listener)
	{
		// Any exception, including a missing instance, is only logged, and the listener stays
		// unregistered.
		try
		{
			GameUnityEvent<GameEventArg> thisEvent = null;
			if (instance.eventDictionary.TryGetValue(eventName, out thisEvent))
			{
				thisEvent.AddListener(listener);
			}
			else
			{
				thisEvent = new GameUnityEvent<GameEventArg>();
				thisEvent.AddListener(listener);
				instance.eventDictionary.Add(eventName, thisEvent);
			}
		}
		catch (Exception e)
		{
			Debug.Log("CAN NOT START LISTENING EVENT: " + eventName);
		}
	}

	public static void StopListening(string eventName, UnityAction<GameEventArg> listener)
	{
		if (eventManager == null) return;
		GameUnityEvent<GameEventArg> thisEvent = null;
		if (instance.eventDictionary.TryGetValue(eventName, out thisEvent))
		{
			thisEvent.RemoveListener(listener);
		}
	}

	public static void TriggerEvent(string eventName, GameEventArg args)
	{
		GameUnityEvent<GameEventArg> thisEvent = null;
		if (instance.eventDictionary.TryGetValue(eventName, out thisEvent))
		{
			thisEvent.Invoke(args);
		}
	}
}

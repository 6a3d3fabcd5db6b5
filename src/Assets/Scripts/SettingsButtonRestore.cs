/*
 * Forwards the restore purchases press to PurchaseManager. The object deactivates itself whenever
 * it is enabled, which also runs OnDisable and removes its listener.
 */
using UnityEngine;

public class SettingsButtonRestore : MonoBehaviour {

	void OnEnable()
	{
        EventManager.StartListening("RestorePurchases", RestorePurchasesHandler);
		gameObject.SetActive(false);
	}

	void OnDisable()
	{
		EventManager.StopListening("RestorePurchases", RestorePurchasesHandler);
	}

	void Start ()
	{
	
	}
	
	void Update () {
	
	}

	public void RestorePurchases()
	{
        PurchaseManager.Instance.RestorePurchases();
	}

	void RestorePurchasesHandler(GameEventArg evt)
	{

	}
}

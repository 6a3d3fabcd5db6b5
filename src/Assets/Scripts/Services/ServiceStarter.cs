using UnityEngine;

/// <summary>
/// A class containing the references to all Services that need to be run when starting the game.
/// 
/// Careful. The order matters.
/// </summary>
public class ServiceStarter : MonoBehaviour
{
    public GameObject PrefabCoreServices;
    public GameObject PrefabAdsController;
    public GameObject MultiplayerServices;
    public GameObject EventManagerPrefab;

    private void Awake()
    {
        if (EventManager.instance == null)
        {
            GameObject go = (GameObject)Instantiate (EventManagerPrefab, Vector3.zero, Quaternion.identity);
        }

        if (AdsController.Instance == null)
        {
            GameObject ads = (GameObject)Instantiate(PrefabAdsController, Vector3.zero, Quaternion.identity);
        }

        if (FacebookController.Instance == null)
        {
            GameObject multi = (GameObject)Instantiate(MultiplayerServices, Vector3.zero, Quaternion.identity);
        }

        if (CoreServices.Instance == null)
        {
            GameObject core = (GameObject)Instantiate(PrefabCoreServices, Vector3.zero, Quaternion.identity);
        }
    }
       
}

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

    /// <summary>
    /// Each prefab is created only while its matching Instance is null, so running this again does
    /// not add copies. The multiplayer prefab is checked through FacebookController.
    /// </summary>
    private void Awake()
    {
        if (EventManager.instance == null)
        {
            // The event manager is created before the others; keep this sequence.
            Instantiate(EventManagerPrefab, Vector3.zero, Quaternion.identity);
        }

        if (AdsController.Instance == null)
        {
            Instantiate(PrefabAdsController, Vector3.zero, Quaternion.identity);
        }

        if (FacebookController.Instance == null)
        {
            Instantiate(MultiplayerServices, Vector3.zero, Quaternion.identity);
        }

        if (CoreServices.Instance == null)
        {
            Instantiate(PrefabCoreServices, Vector3.zero, Quaternion.identity);
        }
    }
       
}

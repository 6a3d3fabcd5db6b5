using UnityEngine;

public class DisableForTVOS : MonoBehaviour
{
    void Awake()
    {
        #if UNITY_TVOS
        gameObject.SetActive(false);
        #endif
    }
}

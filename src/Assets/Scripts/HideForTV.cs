/*
 * When InvertUse is set, the object deactivates itself each time it is enabled.
 */
using UnityEngine;

public class HideForTV : MonoBehaviour {

    public bool InvertUse;

    void OnEnable()
    {
        if (InvertUse)
        {
            this.gameObject.SetActive(false);
        }
    }
}

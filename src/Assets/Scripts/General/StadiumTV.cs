/*
 * Points this object's Camera at the assigned RenderTexture whenever enabled.
 */
using UnityEngine;

public class StadiumTV : MonoBehaviour {

    public RenderTexture renderTexture;

    void OnEnable()
    {
        GetComponent<Camera>().targetTexture = renderTexture;
    }
}

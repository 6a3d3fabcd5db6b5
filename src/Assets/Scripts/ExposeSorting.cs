using UnityEngine;

/// <summary>
/// Also runs in the editor so sorting changes show without playing. It reapplies every frame,
/// overriding changes made elsewhere.
/// </summary>
[ExecuteInEditMode]
public class ExposeSorting : MonoBehaviour
{


    public int sortingOrder;
    public string sortingLayer;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        GetComponent<Renderer>().sortingOrder = sortingOrder;
        GetComponent<Renderer>().sortingLayerName = sortingLayer;

    }
}

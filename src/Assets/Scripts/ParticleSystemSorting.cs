/*
 * Works in edit mode and play mode. It copies the chosen sorting layer name and order onto the
 * particle system's renderer whenever they differ.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(ParticleSystem))]
public class ParticleSystemSorting : MonoBehaviour {
	
	public string PSLayerName; 
	public int PSSortingOrder;  
	
    ParticleSystem ps;
    void Start()
    {
        ps = GetComponent<ParticleSystem>();
    }
    		
	void Update () {
		// Update relies on Start having cached ps first.
		if(PSLayerName != ps.GetComponent<Renderer>().sortingLayerName){
			ps.GetComponent<Renderer>().sortingLayerName = PSLayerName;
		}	
		
		if(PSSortingOrder != ps.GetComponent<Renderer>().sortingOrder){
			ps.GetComponent<Renderer>().sortingOrder = PSSortingOrder;
		}
	}
}

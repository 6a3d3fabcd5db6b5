/*
 * Moves the object diagonally by speed per second on both axes, right and down in local space.
 * Once x passes 850, it jumps back to x = -850 at spawnY with z 0, which makes the motion loop.
 */
using UnityEngine;

public class Meteor : MonoBehaviour {

	public float speed;
	public float spawnY;

	private float maxX = 850;
	private float spawnX = -850;

	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		transform.Translate(speed * Time.deltaTime,speed * Time.deltaTime * -1 , 0);

		if (transform.position.x > maxX) 
		{
			transform.position = new Vector3(spawnX, spawnY, 0f);
		}
	}
}

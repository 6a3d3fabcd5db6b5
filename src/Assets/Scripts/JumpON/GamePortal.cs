/*
 * Keeps its depth at y / 3 + 20 every frame. Any Fireball entering its trigger is removed through
 * EndlessDodge.Instance.RemoveFireball with false, where walls and the player pass true.
 */
using UnityEngine;

public class GamePortal : MonoBehaviour {

	void Update()
	{
		transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.y / 3 + 20);
	}

	private void OnTriggerEnter2D(Collider2D c)
	{
		Fireball f = c.gameObject.GetComponent<Fireball>();
		if (f != null) 
		{
			EndlessDodge.Instance.RemoveFireball(f, false);
		}
	}
}

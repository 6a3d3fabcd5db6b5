using UnityEngine;

public class SpaceStar : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Moves down 10000 units per second. At y <= -1000 it is mirrored to positive y, so -1003
        // becomes 1003.
        transform.Translate(0, 10000 * Time.deltaTime * -1, 0);

        if (transform.position.y <= -1000)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y * -1, 0);
        }
	}
}

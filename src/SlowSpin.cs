/*
 * Spins the object each frame at 50, 100 and 150 degrees per second around x, y and z.
 */
using UnityEngine;

public class SlowSpin : MonoBehaviour {
	
	private const float xSpeed = 50.0f;
	private const float ySpeed = 100.0f;
	private const float zSpeed = 150.0f;

	// Update is called once per frame
	void Update () {
		transform.Rotate(new Vector3(xSpeed*Time.deltaTime, ySpeed*Time.deltaTime, zSpeed*Time.deltaTime));
	}
}

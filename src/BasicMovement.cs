using UnityEngine;

public class BasicMovement : MonoBehaviour {

	public float movespeed;		//UNITS PER SECOND FORWARD
	public float rotateSpeed;	//DEGREES PER SECOND ABOUT THE UP AXIS

	void Update () {
		transform.Rotate(Vector3.up, rotateSpeed * Time.deltaTime);
		// Turns first, so this frame's step already follows the new heading.
		transform.position += transform.forward * movespeed * Time.deltaTime;
	}
}

/*
 * Spins the object every frame at the given degrees per second about each local axis, by default
 * 90 about X.
 */
using UnityEngine;

public class RotateThis : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		Vector3 rot = new Vector3(rotationSpeedX, rotationSpeedY, rotationSpeedZ);
		transform.Rotate(rot * Time.deltaTime);
	}
	
	public float rotationSpeedY;
	public float rotationSpeedZ;
	public float rotationSpeedX = 90;
	
}

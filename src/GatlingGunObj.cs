/*
 * Plays the clip of the attached AudioSource when firing starts.
 */
using UnityEngine;

public class GatlingGunObj : MonoBehaviour {
	
	public void StartFiring(){
		audio.Play();
	}
		
}

/*
 * Plays the unsheath or hit clip once on the attached AudioSource.
 */
using UnityEngine;

public class MaceObj : MonoBehaviour {

	public AudioClip outSound;
	
	public AudioClip hitSound;
	
	public void Unsheath(){
		audio.PlayOneShot(outSound);
	}
	
	public void Strike(){
		audio.PlayOneShot(hitSound);
	}
}

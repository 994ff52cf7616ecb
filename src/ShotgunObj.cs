/*
 * Plays the reload and fire clips as one-shots. Firing also reactivates the muzzle flash, which
 * Start hid, and starts its animation.
 */
using UnityEngine;

public class ShotgunObj : MonoBehaviour {
	
	public MuzzleFlashAnimateShotgun muzzle;
	
	public AudioClip reloadSound;
	public AudioClip fireSound;
		
	void Start () {	
		muzzle.gameObject.SetActiveRecursively(false);
	}
	
	public void Reload(){
		
		audio.PlayOneShot(reloadSound);
	
	}
	
	public void Fire(){
		
		audio.PlayOneShot(fireSound);
		
		muzzle.gameObject.SetActiveRecursively(true);
		muzzle.StartFiring();
		
	}
	
}

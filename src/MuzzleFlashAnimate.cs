/*
 * Shows a flickering muzzle flash while a special weapon fires. The fire and stop messages switch
 * the renderer and audio on and off. Each frame while firing, the flash gets a random z rotation,
 * and every changeCount frames it moves to another barrel's position.
 */
using UnityEngine;

public class MuzzleFlashAnimate : MonoBehaviour {
	public Transform[] barrels = new Transform[3];
	public int startPoint;
	public int changeCount = 2;
	
	int frameCount;
	int curBarrel;
	
	bool isFiring;

	void Awake () {
		gameObject.renderer.enabled = false;
	}
	
	public void OnFireSpecialWeapon()
	{
		isFiring = true;
		gameObject.renderer.enabled = true;
		audio.Play();
	}
	
	public void OnStopSpecialWeapon()
	{
		isFiring = false;
		gameObject.renderer.enabled = false;
		audio.Stop();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (isFiring) 
		{
			frameCount ++;
			if (frameCount >= changeCount) 
			{
				frameCount = 0;
				// Barrels are visited in reverse order, wrapping from index 0 to the last. With 3
				// barrels and curBarrel starting at 0, the order is 2, 1, 0, 2.
				curBarrel --;
				if (curBarrel < 0) {curBarrel = barrels.Length - 1;}
				transform.localPosition = barrels[curBarrel].transform.localPosition;
			}
			Vector3 angle = transform.localEulerAngles;
			angle.z = Random.Range(0f, 90f);
			transform.localEulerAngles = angle;
		}
	}
}

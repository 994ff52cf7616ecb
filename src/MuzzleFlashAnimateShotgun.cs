/*
 * Plays a short shotgun flash burst. After StartFiring, each frame scales the flash by the frame
 * count times a random 0.5–1.5 factor and gives it a random z spin. After the fourth frame the
 * whole object is deactivated.
 */
using UnityEngine;

public class MuzzleFlashAnimateShotgun : MonoBehaviour {
	public Light flashLight;
	
	int frameCount;
	
	bool isFiring;
	
	public void StartFiring()
	{
		frameCount = 0;
		isFiring = true;
	}
	
	void StopFiring()
	{
		isFiring = false;
		gameObject.SetActiveRecursively(false);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (isFiring) 
		{
			frameCount ++;
			
			transform.localScale = Vector3.one * frameCount * Random.Range(0.5f, 1.5f);
			Vector3 angle = transform.localEulerAngles;
			angle.z = Random.Range(0f, 90f);
			transform.localEulerAngles = angle;
			
			if (frameCount > 3)
			{
				StopFiring();
			}
		}
	}
}

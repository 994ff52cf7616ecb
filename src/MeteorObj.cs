using UnityEngine;

public class MeteorObj : MonoBehaviour {
	
	bool hasPlayedSound;
	
	// Update is called once per frame
	void Update () {
		// The sound plays once, the first frame the meteor drops below a height of 30.
		if(!hasPlayedSound){
			if(transform.position.y < 30){
				audio.Play();
				hasPlayedSound = true;
			}
		}
	
	}
}

/*
 * Sets the field of view once at start, widening it on screens narrower than 3:2.
 */
using UnityEngine;

public class MainGameCamera : MonoBehaviour {

	private int curW;
	private int curH;
	private float defaultAspRatio;
	private float defaultFieldOfView = 60f;
	
	// Use this for initialization
	void Start () {
		curW = Screen.width;
		curH = Screen.height;
		defaultAspRatio = 1.5f;
		
		float aspRatio = (float)curW / (float)curH;
		if (aspRatio > defaultAspRatio) { 
			aspRatio = defaultAspRatio; 
		}
		
		// At 4:3, the ratio 1.333 gives 60 + 0.1667 × 40 ≈ 66.7; ratios above 1.5 are capped and
		// give 60.
		camera.fieldOfView = defaultFieldOfView - ((aspRatio - defaultAspRatio) * 40f);
	}
}

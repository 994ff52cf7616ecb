/*
 * Animates an intro face. It starts with an angry, gritted look, and after two seconds it shows a
 * random expression that keeps rescheduling itself with Invoke.
 */
using System;
using UnityEngine;

public class IntroMonkeyHead : MonoBehaviour
{
	public MonkeyFace face;

	// Use this for initialization
	void Start ()
	{
	
		
		face.ChangeExpression (EyeType.ANGRY_THIN, MouthType.GRITTED);
		Invoke ("ChangeExpression", 2f);
	}


	void ChangeExpression ()
	{
		// The integer Range excludes 5, giving cases 0–4. The next change comes 1–3 seconds later,
		// or 1–2 seconds after the scrunched face.
		int rand = UnityEngine.Random.Range (0, 5);
		float minTime = 1f;
		float maxTime = 3f;
		switch (rand) {
			case 0:
				face.ChangeExpression (EyeType.ANGRY_THIN, MouthType.GRIN);
				break;
			case 1:
				face.ChangeExpression (EyeType.LOOK_DOWN, MouthType.OH);
				break;
			case 2:
				face.ChangeExpression (EyeType.LOOK_LEFT, MouthType.FEAR);
				break;
			case 3:
				face.ChangeExpression (EyeType.LOOK_RIGHT, MouthType.WRY);
				break;
			case 4:
				maxTime = 2f;
				face.ChangeExpression (EyeType.SCRUNCH, MouthType.WIDE);
				break;
		}
		Invoke ("ChangeExpression", UnityEngine.Random.Range (minTime, maxTime));
	}
}

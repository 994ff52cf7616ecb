/*
 * Draws a button that plays this object's audio source each time it is pressed.
 */
using UnityEngine;

public class TestSoundSandbox : MonoBehaviour {

	void OnGUI()
	{
		if(GUI.Button(new Rect(0, 0, 200, 50), "Do"))
		{
			audio.Play();
		}
	}
}

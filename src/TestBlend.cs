/*
 * Holds the ShieldAboveStart clip on its last frame and blends the looping ShuffleRight clip over
 * it.
 */
using UnityEngine;

public class TestBlend : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		animation["ShieldAboveStart"].wrapMode = WrapMode.ClampForever;
		animation.Play("ShieldAboveStart");

		animation["ShuffleRight"].wrapMode = WrapMode.Loop;
		animation.Blend("ShuffleRight");
	}
}

using UnityEngine;

public class TestLoop : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		// Plays the clip with whatever wrap mode it has set.
		animation.Play("IdleLookAtNails");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

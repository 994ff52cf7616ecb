using UnityEngine;

/// <summary>
/// Holds no behaviour; attaching it changes nothing.
/// </summary>
public class TestRotate : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		
	}
}

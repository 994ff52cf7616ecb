using UnityEngine;

public class LoadingScene : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		// Moves straight on to whatever scene the loader has queued.
		StartCoroutine (SceneLoader.GetInstance ().GoToNextScene ());
	}
}

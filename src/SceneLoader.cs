using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SceneLoader : MonoBehaviour
{
	private static  SceneLoader instance;
	/// <summary>
	/// Created on first use and kept across scene loads, so queueScene survives the trip through
	/// the "Loading" scene.
	/// </summary>
	public static SceneLoader GetInstance(){
		if(instance == null){
			GameObject tmpObj = new GameObject();
			tmpObj.name = "SceneLoader";
			instance = tmpObj.AddComponent<SceneLoader>();
			DontDestroyOnLoad(tmpObj);
		}
		return instance;
	}
	public string queueScene = "Cave";
	
	public void LoadScene( string scene){
		queueScene = scene;
		// The "Loading" scene must be in the build. GoToNextScene then loads queueScene from it.
		Application.LoadLevel("Loading");
	}
	
	public IEnumerator  GoToNextScene ()
    {
		Debug.Log ("GoToNextScene()");
		
        // This is a coroutine, meaning you can pause and return
        // Here we are pausing and returning, but only the code above will
        // be in effect this frame, regardless of time scale
		
		Time.timeScale = 1;
        // Time scale was reset above because WaitForSeconds counts scaled time. At 0, this wait
        // would never finish.
        yield return new WaitForSeconds(0.5f);
		
		// Frees the previous scene's assets while only the loading scene is held, before the next
		// scene loads.
		Resources.UnloadUnusedAssets();
		
        // Asynchronously load the level in the background
        AsyncOperation async = Application.LoadLevelAsync(queueScene);
		
        // Return that asynchronous operation so this coroutine can
        // continue execution when the level is loaded
        yield return async;
		
        // This comparison should result in true on the next executed frame step, just after the level is loaded
        while (!async.isDone)
            yield return null;
    }
}

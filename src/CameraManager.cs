/*
 * Keeps one camera active at a time: switching deactivates the current camera's GameObject and
 * activates the new one, and the main game camera is both the starting choice and the reset
 * target. The first Awake sets the static instance; if none exists yet, GetInstance creates one on
 * a new empty GameObject.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour {
	
	public Camera mainGameCam;

	public Camera roamingCam;	
	public Transform roamingDefaultPos;
	public Transform roamingTrainingPos;
	
	public Transform roamingBananaPos1;
	public Transform roamingBananaPos2;
	
	public Camera training1Cam;
	public Camera training2Cam;
	public Camera training3Cam;
	public Camera training4Cam;

	[HideInInspector]
	public Camera curCam;
	
	private static CameraManager instance;
	
	public static CameraManager GetInstance ()
    {
        if (instance == null)
        {
			GameObject container = new GameObject("CameraManager");
            instance = container.AddComponent<CameraManager>();
        }
       
        return instance;
    }
	
	void Awake ()
    {
		if(instance == null){
        	instance = this;
		}
		
		curCam = mainGameCam;
	}
	
	public void ChangeToCamera(Camera newCam){
		
		// curCam is null here only if mainGameCam was unassigned when Awake ran, for example on an
		// instance created by GetInstance.
		if(curCam!=null){
			curCam.gameObject.active = false;
		}
		
		curCam = newCam;
		curCam.gameObject.active = true;
		curCam.gameObject.active = true;
	}
	
	public void ResetCamera(){
		if (mainGameCam != null) {
            ChangeToCamera(mainGameCam);
        }
	}
	
	public void ChangeToRoaming(){
		Debug.Log("CameraManager.ChangeToRoaming()");
        ChangeToCamera(roamingCam);
	}
	
	public void EnableMainCamera() {
        if (mainGameCam != null) {
            ChangeToCamera(mainGameCam);
        }
    }
	
	public void DisableMainCamera() {
        // curCam is left unchanged, so a later ChangeToCamera still deactivates whatever curCam
        // refers to.
        mainGameCam.gameObject.active = false;
    }
}

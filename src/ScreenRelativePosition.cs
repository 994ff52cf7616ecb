/*
 * Tags an object with a screen anchor; at Start it is shifted once by ScreenRelativeCamera using
 * the lost-unit figures, which the camera's Awake must already have computed.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ScreenRelativePosition : MonoBehaviour
{
	public enum Anchor {TOP_LEFT , TOP_CENTER , TOP_RIGHT , LEFT_CENTER , BOTTOM_LEFT , BOTTOM_CENTER , BOTTOM_RIGHT , RIGHT_CENTER , CENTER}
	
	public Vector3 screenPosition;
	public Anchor anchor;
	
	public void Start()
	{
		ScreenRelativeCamera.RepositionNow(this);
	}
	
	private Camera GetCamera()
	{
		ScreenRelativeCamera finder = (ScreenRelativeCamera)FindObjectOfType(typeof(ScreenRelativeCamera));
		Camera mCam = finder.camera;
		if (mCam==null) mCam = Camera.current;
		if (mCam==null)
		{
			foreach (Camera c in Camera.allCameras) mCam = c.orthographic ? c : mCam;
		}
		return mCam;
	}
}

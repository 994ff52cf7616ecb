/*
 * Fits an orthographic camera to a design area of ratioX by ratioY times defaultOrthographicSize
 * and measures how much of that area the screen shows. UpdateStats stores half the width and
 * height difference in static fields that RepositionNow uses to shift anchored objects, so Awake
 * must run before any ScreenRelativePosition starts; in the editor Update recomputes the figures
 * without rescaling, and the gizmos draw the design, computed and visible rectangles.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ScreenRelativeCamera : MonoBehaviour
{
	public float ratioX = 3f;
	public float ratioY = 2f;
	
	public float defaultOrthographicSize = 6.666f;
	public bool scaleCamera = true;
	
	public float _defaultWidth;
	public float _defaultHeight;
	
	public float newDirtyWidth;
	public float newDirtyHeight;
	
	public float newHeight;
	public float newWidth;
	
	
	public static float lostWorldUnitsWidth;
	public static float lostWorldUnitsHeight;
	
	public static void RepositionNow(ScreenRelativePosition target)
	{
		// Each anchor moves by the lost units on its edge axes, top moving down and left moving
		// right, which is inward while the screen shows less than the design; CENTER stays put.
		if (target.anchor==ScreenRelativePosition.Anchor.TOP_LEFT)
			target.transform.position += new Vector3(lostWorldUnitsWidth, -lostWorldUnitsHeight,0);
		else if (target.anchor == ScreenRelativePosition.Anchor.TOP_CENTER)
			target.transform.position += new Vector3(0, -lostWorldUnitsHeight,0);
		else if (target.anchor == ScreenRelativePosition.Anchor.TOP_RIGHT)
			target.transform.position += new Vector3(-lostWorldUnitsWidth, -lostWorldUnitsHeight,0);
		else if (target.anchor == ScreenRelativePosition.Anchor.RIGHT_CENTER)
			target.transform.position += new Vector3(-lostWorldUnitsWidth, 0,0);
		else if (target.anchor == ScreenRelativePosition.Anchor.BOTTOM_RIGHT)
			target.transform.position += new Vector3(-lostWorldUnitsWidth, lostWorldUnitsHeight,0);
		else if (target.anchor == ScreenRelativePosition.Anchor.BOTTOM_CENTER)
			target.transform.position += new Vector3(0, lostWorldUnitsHeight,0);
		else if (target.anchor == ScreenRelativePosition.Anchor.BOTTOM_LEFT)
			target.transform.position += new Vector3(lostWorldUnitsWidth, lostWorldUnitsHeight,0);
		else if (target.anchor == ScreenRelativePosition.Anchor.LEFT_CENTER)
			target.transform.position += new Vector3(lostWorldUnitsWidth, 0,0);
		else if (target.anchor == ScreenRelativePosition.Anchor.CENTER)
		{
			
		}
	}
	
	public void Awake()
	{
		UpdateStats(Application.isPlaying);
		// If the view came out over 0.1 units narrower than the design, scaling is forced on and
		// the figures are recomputed.
		if (newWidth < _defaultWidth - 0.1f && Application.isPlaying)
		{
			scaleCamera = true;
			UpdateStats(Application.isPlaying);
		}
	}
	
	private void Start()
	{

	
	}
	
	public void Update()
	{
		if (!Application.isPlaying)
		{
			UpdateStats(false);
		}
	}
	
	private void UpdateStats(bool runTime)
	{	
		_defaultHeight = defaultOrthographicSize * ratioY;
		_defaultWidth = defaultOrthographicSize * ratioX;
		
		if (scaleCamera && runTime)
		{
			float designRatio = ratioX/ratioY;
			float currentRatio = camera.pixelWidth/camera.pixelHeight;
			float normalize = currentRatio/designRatio;
			// Equals the default size times (2 minus normalize): a screen 1.2 times wider than the
			// design aspect turns 6.666 into 5.333.
			camera.orthographicSize = defaultOrthographicSize +((defaultOrthographicSize) - defaultOrthographicSize*normalize);
		}
		
		newWidth= camera.orthographicSize*((camera.pixelWidth/camera.pixelHeight)*ratioY);
		newHeight = newWidth * ((1/ratioX))*2;	
		
		float unitsPerPixel = camera.orthographicSize*2/camera.pixelHeight;
		
		newDirtyWidth = unitsPerPixel*camera.pixelWidth;
		newDirtyHeight = unitsPerPixel*camera.pixelHeight;
		
		// Positive when the screen shows less than the design: a visible width of 18 against
		// 19.998 gives 0.999 per side.
		lostWorldUnitsWidth = (_defaultWidth - newDirtyWidth)*0.5f;
		lostWorldUnitsHeight = (_defaultHeight	 - newDirtyHeight)*0.5f;
	}
	
	private void OnDrawGizmos()
	{
		
		Gizmos.color = new Color(1,0,0,0.3f);
		Gizmos.DrawCube(transform.position,new Vector3(_defaultWidth,_defaultHeight,1));
		
		Gizmos.color = new Color(0,1,0,0.3f);
		Gizmos.DrawCube(transform.position,new Vector3(newWidth,newHeight,1));
		
		Gizmos.color = new Color(0,0,1,0.1f);
		Gizmos.DrawCube(transform.position,new Vector3(newDirtyWidth,newDirtyHeight,1));
		
	}
	
}

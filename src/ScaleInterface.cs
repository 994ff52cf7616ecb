/*
 * Keeps UI elements pinned to nine screen anchor points and rescales them when the screen size
 * changes, relative to a design resolution. In Awake, each child with an InterfaceAlignment is
 * reparented under an anchor created on first use for its alignment, and extra UICamera-tagged
 * cameras are removed. Update watches the Screen size; on a change, UpdatePropotions moves the
 * camera and computes scale factors, which UpdateHolders applies to the anchors. Positions use a
 * grid in which the screen spans a tenth of its pixel width and height, with downward positions
 * negative. Subclasses add anchors by overriding the three virtual methods.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Dimensions {
	public int width;
	public int height;
	
	public Dimensions( int width, int height) {
		this.width = width;
		this.height = height;
	}
}


public class ScaleInterface : MonoBehaviour {
	/// <summary>
	/// The design resolution; its copy in originalDimensions is the reference for every scale
	/// factor.
	/// </summary>
	public	Dimensions	dimensions	= new Dimensions(480, 320);

	public Camera cam;
	public bool scaleChildren;
	
	private Dimensions originalDimensions;
	
	private Transform topLeft;
	private Transform topRight;
	private Transform bottomLeft;
	private Transform bottomRight;
	private Transform centerLoc;
	private Transform leftCenter;
	private Transform rightCenter;
	private Transform topCenter;
	private Transform bottomCenter;
	
	private int lastWidth;
	private int lastHeight;
	/// <summary>
	/// Counts the anchors created so far; Update skips layout until at least one exists.
	/// </summary>
	private int anchorCount;

    private void Awake()
    {
        originalDimensions = new Dimensions(dimensions.width, dimensions.height);

        InterfaceAlignment[] alignments = GetComponentsInChildren<InterfaceAlignment>();

        foreach (InterfaceAlignment alignment in alignments)
        {
            AddInterfaceGameObject(alignment.transform, alignment.scaleAlignment);
        }

        var uicaras = GameObject.FindGameObjectsWithTag("UICamera");
        // With two or more tagged UI cameras, only the one with the highest depth is kept and made
        // cam; the others are destroyed with their objects.
        if (uicaras.Length >= 2)
        { 
            List<Camera> uicarasByDepth = new List<Camera>();
            for (int i = 0; i < uicaras.Length; i++)
            {
                uicarasByDepth.Add(uicaras[i].GetComponent<Camera>());
            }
            uicarasByDepth.Sort((Camera c1, Camera c2) => { return c2.depth.CompareTo(c1.depth); });

            cam = uicarasByDepth[0];
            for (int i = 1; i < uicarasByDepth.Count; i++)
            {
                Debug.Log("---Destroy this:" + uicarasByDepth[i].gameObject);
                Destroy(uicarasByDepth[i].gameObject);
            }
        }
    }
	
	public virtual void AddInterfaceGameObject(Transform targTransform, ScaleAlignment scaleAlignment) {
		switch(scaleAlignment) {
		case ScaleAlignment.TOP_LEFT :
			ParentToAnchor(targTransform, scaleAlignment, topLeft);
			break;
		case ScaleAlignment.TOP_CENTER :
			ParentToAnchor(targTransform, scaleAlignment, topCenter);
			break;
		case ScaleAlignment.TOP_RIGHT :
			ParentToAnchor(targTransform, scaleAlignment, topRight);
			break;
		
		case ScaleAlignment.RIGHT_CENTER :
			ParentToAnchor(targTransform, scaleAlignment, rightCenter);
			break;
		
		case ScaleAlignment.BOTTOM_RIGHT :
			ParentToAnchor(targTransform, scaleAlignment, bottomRight);
			break;
		case ScaleAlignment.BOTTOM_CENTER :
			ParentToAnchor(targTransform, scaleAlignment, bottomCenter);
			break;
		case ScaleAlignment.BOTTOM_LEFT :
			ParentToAnchor(targTransform, scaleAlignment, bottomLeft);
			break;
		
		case ScaleAlignment.LEFT_CENTER :
			ParentToAnchor(targTransform, scaleAlignment, leftCenter);
			break;
		
		case ScaleAlignment.CENTER :
			ParentToAnchor(targTransform, scaleAlignment, centerLoc);
			break;
		}
	}
	
	
	/// <summary>
	/// The anchor argument is a copy of the caller's field, so a new anchor is stored only through
	/// PositionAnchor; reassigning the local lets this call parent to it.
	/// </summary>
	protected void ParentToAnchor(Transform targTransform, ScaleAlignment scaleAlignment, Transform anchor) {
		if (anchor == null) {
			GameObject obj = new GameObject("UI_" + scaleAlignment);
			anchor = obj.transform;
			
			obj.transform.parent	= transform;
			PositionAnchor(obj.transform, scaleAlignment);
			
			anchorCount++;
		}
		
		targTransform.parent = anchor;
		// Sets local x and y to the target's world offset from the anchor and keeps its local z.
		targTransform.localPosition = new Vector3(targTransform.position.x - anchor.position.x, targTransform.position.y - anchor.position.y, targTransform.localPosition.z);
	}
	
	protected virtual void PositionAnchor(Transform anchor, ScaleAlignment scaleAlignment) {
		switch(scaleAlignment) {
		case ScaleAlignment.TOP_LEFT :
			anchor.localPosition = new Vector3(0f, 0f);
			topLeft = anchor;
			break;
		case ScaleAlignment.TOP_CENTER :
			// Grid units are tenths of the design size; with 480 by 320, top-center starts at (24,
			// 0), top-right at (48, 0) and bottom-right at (48, -32).
			anchor.localPosition = new Vector3(dimensions.width / 20f, 0f);
			topCenter = anchor;
			break;
		case ScaleAlignment.TOP_RIGHT :
			anchor.localPosition = new Vector3(dimensions.width / 10f, 0f);
			topRight = anchor;
			break;
		
		case ScaleAlignment.RIGHT_CENTER :
			anchor.localPosition = new Vector3(dimensions.width / 10f, - dimensions.height / 20f);
			rightCenter = anchor;
			break;
		
		case ScaleAlignment.BOTTOM_RIGHT :
			anchor.localPosition = new Vector3(dimensions.width / 10f, - dimensions.height / 10f);
			bottomRight = anchor;
			break;
		
		case ScaleAlignment.BOTTOM_CENTER :
			anchor.localPosition = new Vector3(dimensions.width / 20f, - dimensions.height / 10f);
			bottomCenter = anchor;
			break;
		
		case ScaleAlignment.BOTTOM_LEFT :
			anchor.localPosition = new Vector3(0f, - dimensions.height / 10f);
			bottomLeft = anchor;
			break;
		
		case ScaleAlignment.LEFT_CENTER :
			anchor.localPosition = new Vector3(0f, - dimensions.height / 20f);
			leftCenter = anchor;
			break;
		
		case ScaleAlignment.CENTER :
			anchor.localPosition = new Vector3(dimensions.width / 20f, - dimensions.height / 20f);
			centerLoc = anchor;
			break;
		}
	}

    private void Update()
    {
        int curW = Screen.width;
        int curH = Screen.height;

        if (anchorCount > 0)
        {
            // lastWidth and lastHeight start at zero, so the first Update after an anchor exists
            // always runs a layout pass.
            if (lastHeight != curH || lastWidth != curW)
            {
                lastHeight = curH;
                lastWidth = curW;
                UpdatePropotions(curW, curH);
            }
        }

    }

	public void EditorUpdate() {
		// Shares the dimensions object rather than copying it, so both factors below come out as
		// 1, and later edits to dimensions also change the reference.
		originalDimensions	= dimensions;
		
        if (cam != null) 
		{
			Debug.Log("---cam:" + cam);
		}
		
		UpdatePropotions(dimensions.width, dimensions.height);
	}
	
	private void UpdatePropotions(int w, int h) {
		// With a 480 by 320 design on a 960 by 640 screen, both factors are 2, the aspects match
		// and scaleF is 2. On 1024 by 768, wFactor is 2.133 and hFactor 2.4, so scaleF is 2.267;
		// the aspect factor is 1.5 / 1.333 = 1.125, which gives a final scaleF of 2.015.
		float baseScale	= (float)originalDimensions.width / (float)originalDimensions.height;
		float wFactor	= (float)w / (float)originalDimensions.width;
		float hFactor	= (float)h / (float)originalDimensions.height;
		
		
		float scaleF		= (wFactor + hFactor) / 2f;
		
		
		float curScale		= (float)w / (float)h;
		float factor		= baseScale / curScale;
		
		// Inverting keeps the factor at or above 1 for positive sizes, so any aspect mismatch,
		// wider or narrower, shrinks the uniform scale.
		if (factor < 1) {
			factor = 1f / factor;
		}
		
		scaleF /= factor;
		
		// Centres the camera at (w/20, -h/20) with half-height h/20. With a camera aspect of w/h,
		// its view then spans 0 to w/10 across and 0 to -h/10 down, matching the anchor grid. cam
		// must be set before this runs.
		cam.transform.localPosition = new Vector3(w / 20f, - h / 20f, cam.transform.localPosition.z);
		cam.orthographicSize = h / 20f;
		
		
		UpdateHolders(w, h, scaleF, wFactor, hFactor);
	}
	
	protected virtual void UpdateHolders(int w, int h, float scaleF, float wFactor, float hFactor) {
		if (topLeft != null) {
			topLeft.localPosition		= new Vector3(0f, 0f);
		}
		
		if (topCenter != null) {
			topCenter.localPosition		= new Vector3(w / 20f, 0f);
		}
		
		if (topRight != null) {
			topRight.localPosition		= new Vector3(w / 10f, 0f);
		}
		
		if (rightCenter != null) {
			rightCenter.localPosition	= new Vector3(w / 10f, - h / 20f);
		}
		
		if (bottomRight != null) {
			bottomRight.localPosition	= new Vector3(w / 10f, - h / 10f);
		}
		
		if (bottomCenter != null) {
			bottomCenter.localPosition	= new Vector3(w / 20f, - h / 10f);
		}
		
		if (bottomLeft != null) {
			bottomLeft.localPosition	= new Vector3(0f, - h / 10f);
		}
		
		if (leftCenter != null) {
			leftCenter.localPosition	= new Vector3(0f, - h / 20f);
		}
		
		if (centerLoc != null) {
			centerLoc.localPosition		= new Vector3(w / 20f, - h / 20f);
		}
			
		
		if (scaleChildren) {
			Vector3 newScale			= Vector3.one * scaleF;
			
			if (topLeft != null)		topLeft.localScale		= newScale;
			
			// Edge-centre anchors follow one axis: top and bottom centres scale with width, left
			// and right centres with height. The corners and the centre use the aspect-corrected
			// scaleF.
			if (topCenter != null)		topCenter.localScale	= Vector3.one * wFactor;
			
			if (topRight != null)		topRight.localScale		= newScale;
			
			if (rightCenter != null)	rightCenter.localScale	= Vector3.one * hFactor;
			
			if (bottomRight != null)	bottomRight.localScale	= newScale;
			
			if (bottomCenter != null)	bottomCenter.localScale	= Vector3.one * wFactor;
			
			if (bottomLeft != null)		bottomLeft.localScale	= newScale;
			
			if (leftCenter != null)		leftCenter.localScale	= Vector3.one * hFactor;
			
			if (centerLoc != null)		centerLoc.localScale	= newScale;
		}
	}
	
	//editor only
	void OnDrawGizmos() { 
		if  (! cam)	return;
		
		int w	= dimensions.width;
		int h	= dimensions.height;
		
		
		// Draws the design area in grid units, a tenth of each dimension by integer division, as a
		// box that reaches from the camera to its far clip plane.
		Vector3 size	= new Vector3(w / 10, h / 10, cam.farClipPlane);
		
		Vector3 loc		= cam.transform.position;
		
		
        Gizmos.color = new Color(.3f, .1f, .1f, 1);
        Gizmos.DrawWireCube(new Vector3(loc.x, loc.y, loc.z + .5f * cam.farClipPlane), size);
    }
}

/*
 * Extends the screen-anchor scaler with seven extra anchors, CUSTOM_1 to CUSTOM_7, for a main menu
 * layout. The base Awake calls the overridden AddInterfaceGameObject for each aligned child, so
 * custom children are parented here while standard ones fall through to the base switch.
 * PositionAnchor caches each new anchor, and UpdateHolders moves and rescales the cached anchors
 * whenever the base detects a screen size change. The first three custom anchors take their x from
 * two marker transforms, which must be assigned before any resize.
 */
using UnityEngine;

public class MainMenuScaleInterface : ScaleInterface {
	private Transform custom1;
	private Transform custom2;
	private Transform custom3;
	private Transform custom4;
	private Transform custom5;
	private Transform custom6;
	private Transform custom7;
	/// <summary>
	/// Two scene transforms whose world x distance, halved, gives the local x of custom1 to custom3
	/// on every resize.
	/// </summary>
	public	Transform	mainMenuMarker1;
	public	Transform	mainMenuMarker2;
	
	public override void AddInterfaceGameObject(Transform targTransform, ScaleAlignment scaleAlignment) {
		// The base switch has no custom cases and this switch has no standard ones, so for any
		// value only one of the two acts.
		base.AddInterfaceGameObject(targTransform, scaleAlignment);
		
		switch(scaleAlignment) {
		case ScaleAlignment.CUSTOM_1 :
			ParentToAnchor(targTransform, scaleAlignment, custom1);
			break;
		case ScaleAlignment.CUSTOM_2 :
			ParentToAnchor(targTransform, scaleAlignment, custom2);
			break;
		case ScaleAlignment.CUSTOM_3 :
			ParentToAnchor(targTransform, scaleAlignment, custom3);
			break;
		case ScaleAlignment.CUSTOM_4 :
			ParentToAnchor(targTransform, scaleAlignment, custom4);
			break;
		case ScaleAlignment.CUSTOM_5 :
			ParentToAnchor(targTransform, scaleAlignment, custom5);
			break;
		case ScaleAlignment.CUSTOM_6 :
			ParentToAnchor(targTransform, scaleAlignment, custom6);
			break;
		case ScaleAlignment.CUSTOM_7 :
			ParentToAnchor(targTransform, scaleAlignment, custom7);
			break;
		}
	}
	
	protected override void PositionAnchor(Transform anchor, ScaleAlignment scaleAlignment) {
		base.PositionAnchor(anchor, scaleAlignment);
		
		switch(scaleAlignment) {
		case ScaleAlignment.CUSTOM_1 :
			anchor.localPosition = new Vector3(0f, 0f);
			custom1 = anchor;
			break;
		case ScaleAlignment.CUSTOM_2 :
			// Initial placement uses the design size in the base's tenths grid; with 480 by 320,
			// custom2 starts at (0, -32) and custom3 at (0, -16).
			anchor.localPosition = new Vector3(0f, - dimensions.height / 10f);
			custom2 = anchor;
			break;
		case ScaleAlignment.CUSTOM_3 :
			anchor.localPosition = new Vector3(0f, - dimensions.height / 20f);
			custom3 = anchor;
			break;
		case ScaleAlignment.CUSTOM_4 :
			// Custom 4 to 7 sit at a fifteenth or a fortieth of width and height; with 480 by 320,
			// custom4 starts at (32, -8) and custom5 at (32, -21.3).
			anchor.localPosition = new Vector3(dimensions.width / 15f, - dimensions.height / 40f);
			custom4 = anchor;
			break;
		case ScaleAlignment.CUSTOM_5 :
			anchor.localPosition = new Vector3(dimensions.width / 15f, - dimensions.height / 15f);
			custom5 = anchor;
			break;
		case ScaleAlignment.CUSTOM_6 :
			anchor.localPosition = new Vector3(dimensions.width / 40f, - dimensions.height / 15f);
			custom6 = anchor;
			break;
		case ScaleAlignment.CUSTOM_7 :
			anchor.localPosition = new Vector3(dimensions.width / 40f, - dimensions.height / 40f);
			custom7 = anchor;
			break;
		}
	}
	
	protected override void UpdateHolders(int w, int h, float scaleF, float wFactor, float hFactor) {
		base.UpdateHolders(w, h, scaleF, wFactor, hFactor);
		
		// A world-space distance used as a local x; markers at world x 2 and 10 give dif_x 8, so
		// the first three anchors move to local x 4.
		float dif_x	= mainMenuMarker2.position.x - mainMenuMarker1.position.x;
		
		if (custom1 != null) {
			custom1.localPosition = new Vector3(dif_x / 2f, 0f);
		}
		
		if (custom2 != null) {
			custom2.localPosition = new Vector3(dif_x / 2f, - h / 10f);
		}
		
		if (custom3 != null) {
			custom3.localPosition = new Vector3(dif_x / 2f, - h / 20f);
		}
		
		
		// These use the live screen size, not the design size; on a 960 by 640 screen custom4
		// moves to (64, -16).
		if (custom4 != null) {
			custom4.localPosition = new Vector3(w / 15f, - h / 40f);
		}
		
		if (custom5 != null) {
			custom5.localPosition = new Vector3(w / 15f, - h / 15f);
		}
		
		if (custom6 != null) {
			custom6.localPosition = new Vector3(w / 40f, - h / 15f);
		}
		
		if (custom7 != null) {
			custom7.localPosition = new Vector3(w / 40f, - h / 40f);
		}
		
		// Every custom anchor takes the aspect-corrected uniform scale, unlike the base
		// edge-centre anchors, which follow one axis factor.
		if (scaleChildren) {
			Vector3 newScale = Vector3.one * scaleF;
			
			if (custom1 != null) custom1.localScale = newScale;
			if (custom2 != null) custom2.localScale = newScale;
			if (custom3 != null) custom3.localScale = newScale;
			if (custom4 != null) custom4.localScale = newScale;
			if (custom5 != null) custom5.localScale = newScale;
			if (custom6 != null) custom6.localScale = newScale;
			if (custom7 != null) custom7.localScale = newScale;
		}
	}
}

/*
 * A toggle bound to the "isIAPOn" pref, which defaults to 1. The on button is selected when the
 * pref holds 1 and the off button when it holds 0, and selecting writes the button's own value.
 */
using UnityEngine;

public class DefaultToggleIAPButton : DefaultToggleButton {
	public bool turnOn;
	
	// Use this for initialization
	public override void Start () 
	{
		
		
		if (turnOn) {
			isSelected = PlayerPrefs.GetInt("isIAPOn", 1) == 1;
		} else {
			isSelected = PlayerPrefs.GetInt("isIAPOn", 1) == 0;
		}
		
		base.Start();
		
	}
	protected override void Select()
	{
		PlayerPrefs.SetInt("isIAPOn", turnOn ? 1 : 0);
		
		base.Select();
	}
}

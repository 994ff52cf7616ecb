/*
 * Turns the text button into a toggle. When selected, RefreshToggle shows the label pressed in a
 * flat fixed colour and disables the component, so OnDisable stops its input. When not selected,
 * it restores the colours saved in Start. Select only raises onSelect, so the base click sound is
 * not played.
 */
using UnityEngine;
using System;

public class DefaultToggleButton : DefaultButton {
	public bool isSelected;
	Color origColor;
	bool origIsGradient;
	Color origColor2;
	
	public event Action<DefaultToggleButton> onSelect;
	
	// Use this for initialization
	public override void Start () 
	{
		base.Start();
		origColor = mainText.color;
		origIsGradient = mainText.useGradient;
		if (origIsGradient) {
			origColor2 = mainText.color2;
		}
		RefreshToggle();
	}
	public void RefreshToggle()
	{
		if (isSelected) {
			mainText.gameObject.transform.localPosition = downPos;
			mainText.color = new Color(232f/255f, 201f/255f, 125f/255f);
			mainText.useGradient = false;
			mainText.Commit();
		} else {
			mainText.gameObject.transform.localPosition = origPos;
			mainText.color = origColor;
			mainText.useGradient = origIsGradient;
			if (mainText.useGradient) {
				mainText.color2 = origColor2;
			}
			mainText.Commit();
		}
		enabled = !isSelected;
	}
	protected override void Select()
	{
		if (onSelect != null) {
			onSelect(this);
		}
	}
}

/*
 * Adds nothing to DefaultButton beyond a separate type for gem purchase buttons.
 */
using UnityEngine;

public class BuyGemsButton : DefaultButton {
	
	public BuyGemsButton()
	{
	}
}

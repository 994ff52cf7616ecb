/*
 * Opens the Gamenet overlay on the register view when the register button is released. Subscribing
 * in OnEnable and unsubscribing in OnDisable keeps the handler from being added twice.
 */
using UnityEngine;

public class GamenetMultiGameOverUnreg : MonoBehaviour {
	public InputElement regButton;
	
	void OnEnable()
	{
		regButton.inputAction += OnInputAction;
	}
	void OnDisable()
	{
		regButton.inputAction -= OnInputAction;
	}
	void OnInputAction(InputElement target, InputElement.InputAction action, IInput input)
	{
		if( InputElement.InputAction.UP == action && target == regButton )
		{
			GamenetOverlay.Open();
			GamenetOverlay.instance.ShowView<GamenetOverlayRegisterView>();
		}
	}
}

/*
 * Sends this component's tracking definition when its InputElement reports an UP action, then
 * destroys itself, so each instance tracks at most once. The input handler is attached in OnEnable
 * and removed in OnDisable, together with the settings subscription.
 */
using UnityEngine;

[RequireComponent (typeof (InputElement))]
public class RawplotButton : RawPlotBehaviour {
	
	InputElement input;
	
	void Awake () {
		input = GetComponent<InputElement>();
	}
	
	protected override void OnEnable () {
		base.OnEnable();
		input.inputAction += HandleInputAction;
	}
	
	void HandleInputAction (InputElement element, InputElement.InputAction action, IInput input)
	{
		if (action == InputElement.InputAction.UP) {
			Rawplot.Track(definition);
			Destroy(this);
		}
	}
	
	protected override void OnDisable () {
		base.OnDisable();
		input.inputAction -= HandleInputAction;
	}
}

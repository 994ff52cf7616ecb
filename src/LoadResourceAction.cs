/*
 * Instantiates the Resources asset at path window on each UP from the target element, subscribing
 * in Start and unsubscribing in OnDestroy.
 */
using UnityEngine;

public class LoadResourceAction : MonoBehaviour {
	public InputElement target;
	public string window;

	
	public void Start() {
		target.inputAction += OnInputAction;
	}
	
	public void OnDestroy() {
		target.inputAction -= OnInputAction;
	}
	
	public void OnInputAction (InputElement target, InputElement.InputAction action, IInput input) { 
		GeekLog.Log(typeof(LoadResourceAction), action);
		if (action == InputElement.InputAction.UP) {
			Instantiate(Resources.Load(window));
		}
	} 
}

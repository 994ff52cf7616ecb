/*
 * Gives the child object main a pressed look: pressing shifts it 0.1 right and 0.2 down from the
 * position captured in Start, and releasing puts it back.
 */
using UnityEngine;

public class DefaultArrowButton : MonoBehaviour {

	private InputElement inputElement;
	public GameObject main;
	Vector3 origPos;
	
	void Start () 
	{
		origPos = main.transform.localPosition;
		inputElement = GetComponent<InputElement>();
		// The handler is attached only when an InputElement is on this object, and OnDestroy
		// removes it.
		if (inputElement != null) { inputElement.inputAction+=OnInputAction; }
	}	
	void OnDestroy() 
	{
		if (inputElement != null) { inputElement.inputAction-=OnInputAction; }
	}
	private void OnInputAction(InputElement target, InputElement.InputAction action, IInput input)
	{
		if (action == InputElement.InputAction.UP)
		{
			
			main.transform.localPosition = origPos;
		} else if (action == InputElement.InputAction.DOWN) {
			main.transform.localPosition = new Vector3((origPos.x+.1f), (origPos.y-.2f), origPos.z);
		}
	}
}

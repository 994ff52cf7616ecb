/*
 * A base text button that nudges its label 0.1 right and 0.1 down while pressed. The label is
 * restored on release or when the pointer leaves, and Select runs only on release. Subclasses
 * override Start and Select.
 */
using UnityEngine;

public class DefaultButton : MonoBehaviour {

	public InputElement inputElement;
	public tk2dTextMesh mainText;
	
	
	protected Vector3 origPos;
	protected Vector3 downPos;
	public virtual void Start () 
	{
		origPos = mainText.gameObject.transform.localPosition;
		downPos = new Vector3((origPos.x+.1f), (origPos.y-.1f), origPos.z);
		
		// OnEnable has already run before Start, when there was no element to subscribe to, so it
		// is called again once the element is fetched.
		if (inputElement == null) {
			inputElement = GetComponent<InputElement>();
			OnEnable();
		}
	}	
	
	void OnEnable()
	{
		if (inputElement != null) { inputElement.inputAction+=OnInputAction; }
	}
	
	void OnDisable() 
	{
		if (inputElement != null) { inputElement.inputAction-=OnInputAction; }
	}
	private void OnInputAction(InputElement target, InputElement.InputAction action, IInput input)
	{
		if (action == InputElement.InputAction.UP || action == InputElement.InputAction.OUT)
		{

			mainText.gameObject.transform.localPosition = origPos;
			if (action == InputElement.InputAction.UP) { Select(); }
		} else if (action == InputElement.InputAction.DOWN) {
			mainText.gameObject.transform.localPosition = downPos;
		}
	}
	protected virtual void Select()
	{
		if (audio != null) GlobalSoundManager.GetInstance().PlayClip(audio.clip);
		
	}
}

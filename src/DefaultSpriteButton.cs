/*
 * Works like the text button but moves a sprite: a press shifts it 0.1 right and 0.1 down, and a
 * release or the pointer leaving restores it. Only a release calls Select, which does nothing
 * unless a subclass overrides it.
 */
using UnityEngine;

public class DefaultSpriteButton : MonoBehaviour {

	public InputElement inputElement;
	public tk2dSprite mainSprite;
	
	protected Vector3 origPos;
	protected Vector3 downPos;
	public virtual void Start () 
	{
		origPos = mainSprite.gameObject.transform.localPosition;
		downPos = new Vector3((origPos.x+.1f), (origPos.y-.1f), origPos.z);
		
		if (inputElement == null) {
			inputElement = GetComponent<InputElement>();
		}
	}	
	
	/// <summary>
	/// Handlers are attached while the button is enabled and removed while it is disabled, so a
	/// disabled button ignores input.
	/// </summary>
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
			
			mainSprite.gameObject.transform.localPosition = origPos;
			if (action == InputElement.InputAction.UP) { Select(); }
		} else if (action == InputElement.InputAction.DOWN) {
			mainSprite.gameObject.transform.localPosition = downPos;
		}
	}
	protected virtual void Select()
	{
		
	}
}

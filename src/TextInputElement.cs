using UnityEngine;

[RequireComponent(typeof(InputElement))]
public class TextInputElement : MonoBehaviour
{
	public event System.Action OnUpdate;
	public enum ValidationType
	{
		TEXT,
		PASSWORD,
		NUMERIC
	}
	
	public bool forceAlphaNumeric;
	public bool resetOnStart;
	public ValidationType type = ValidationType.TEXT;
	
	public int minLength = 3;
	public int maxLength = 45;
	
	public InputElement input
	{
		get { return GetComponent<InputElement>(); }
	}

	/// <summary>
	/// This input's current text buffer
	/// This is the entire text e.g. "epic_password" and dot masking is handled via a separate
	/// property.
	/// </summary>
	private string inputText = string.Empty;
	
	/// <summary>
	/// Default text. This is the text that the field starts with, and will fall back to
	/// upon cancel or deletion of content.
	/// </summary>
	private string defaultText = string.Empty;
	
	/// <summary>
	/// There is a system for preventing global events from occuring, and this pertains to
	/// it.
	/// </summary>
	private CameraInputHandler _cameraInput;
	/// <summary>
	/// The old handler is unsubscribed before the new one is subscribed, so at most one global
	/// subscription exists. Setting null detaches it.
	/// </summary>
	private CameraInputHandler cameraInput
	{
		set
		{
			if (_cameraInput != null)
				_cameraInput.inputAction -= HandleGlobalInputAction;
			
			_cameraInput = value;
			
			if (_cameraInput != null)
				_cameraInput.inputAction += HandleGlobalInputAction;
		}
	}
	
	/// <summary>
	/// Whether this instance is editing.
	/// </summary>
	private bool isEditing = false;
	private TouchScreenKeyboard keyboard;
	private string lastKeyboardUpdate = string.Empty;

	void Update()
	{
		// This runs outside the isEditing branch, so a finished on-screen keyboard always ends
		// editing; StopInput then drops the keyboard.
		if (keyboard != null && keyboard.done)
		{
			StopInput();
		}
		
		if (isEditing)
		{
			if (Input.GetKeyUp(KeyCode.Tab))
			{
				StopInput();
			}
			else
			{
				foreach(char c in Input.inputString)
				{
					if (c == "\b"[0])
					{
						// Backspace on an empty buffer is ignored.
						if (inputText.Length != 0)
						{
							inputText = inputText.Substring(0, inputText.Length - 1);
						}
					}
					else if (c == "\n"[0] || c == "\r"[0])
					{
						StopInput();
					}
					else if (c == "\t"[0])
					{
						continue;			
					}
					else 
					{
						// Numeric fields drop non-digits one character at a time, so typing "a1"
						// adds only "1".
						inputText += type == ValidationType.NUMERIC ? System.Text.RegularExpressions.Regex.Replace(c.ToString(), "[^0-9]", string.Empty) : c.ToString();
					}				
				}
				
				// When an on-screen keyboard is open, its text replaces whatever the loop above
				// built this frame.
				if (keyboard != null)
				{
					inputText = keyboard.text;
				}
					
				Restrict();
			}
		}
	}
	
	private void HandleGlobalInputAction(InputElement element, InputElement.InputAction action, IInput input)
	{
		// Any press reported by the camera handler ends editing.
		if (action == InputElement.InputAction.DOWN)
		{
			StopInput();
		}
	}
	
	public bool IsEditing()
	{
		return isEditing;
	}
	
	public string GetText()
	{
		return inputText;
	}
	
	public void SetText(string newText, bool isDefault)
	{
		inputText = newText;
		
		if (isDefault)
		{
			defaultText = newText;
		}
		
		Restrict();
	}
	
	public void SetText(string newText)
	{
		SetText(newText, false);
	}
	
	/// <summary>
	/// Gets the text for display.
	/// </summary>
	/// <returns>
	/// The display text.
	/// </returns>
	public string GetDisplayText()
	{
		string st = string.Empty;
		
		// Text equal to the default, such as a hint, is shown unmasked. Otherwise each character
		// becomes one asterisk.
		if (type == ValidationType.PASSWORD && inputText != defaultText)
		{
			for (int i = 0; i < inputText.Length; i++)
			{
				st += "*";
			}
			
			return st;
		}
				
		return inputText;
	}
	
	void OnEnable()
	{		
		// Subscriptions made here must be removed in OnDisable.
		input.removeOnOut = false;
		input.inputAction += HandleInputInputAction;
	}
	
	public void StartInput()
	{
		// Repeated starts do nothing, so the buffer is not cleared twice.
		if (isEditing) return;

		isEditing = true;
		
		// The field is cleared when it still shows the default text, or always when resetOnStart
		// is set. The keyboard then opens with the cleared text.
		if (inputText == defaultText || resetOnStart)
		{
			inputText = string.Empty;
			RaiseUpdateEvent();
		}
		
		keyboard = TouchScreenKeyboard.Open(
			GetText(), type == ValidationType.NUMERIC ? 
				TouchScreenKeyboardType.NumberPad : 
				TouchScreenKeyboardType.Default
		);
	}

	private void RaiseUpdateEvent()
	{
		if (OnUpdate != null)
		{
			OnUpdate();
		}
	}

	private void Restrict()
	{
		// Removes everything except ASCII letters, digits and spaces.
		if (forceAlphaNumeric)
		{
			System.Text.RegularExpressions.Regex rgx
				= new System.Text.RegularExpressions.Regex("[^0-9a-zA-Z ]");
			
			inputText = rgx.Replace(inputText, string.Empty);
		}
		
		// Trims to maxLength, e.g. 50 characters become the first 45 with the default limit. Every
		// call raises OnUpdate, even when nothing changed.
		if (inputText.Length > maxLength)
		{
			inputText = inputText.Substring(0, maxLength);
		}
				
		RaiseUpdateEvent();
	}
	
	/// <summary>
	/// Validates the content
	/// </summary>
	/// <returns>
	/// Whether or not the text content will be considered valid
	/// e.g. falls within length limits, or passes extension-specific
	/// validation.
	/// </returns>
	public bool Validate()
	{
		// With the default minLength of 3, "ab" fails.
		if (inputText.Length < minLength)
		{
            return false;
		}
		
		if (inputText.Length > maxLength)
		{
            return false;
		}
		
		// Text equal to the default is invalid even when its length fits, so an unchanged hint
		// never counts as input.
		if (inputText == defaultText)
		{
            return false;
		}

        return true;
	}
	
	/// <summary>
	/// Stops input. Called deliberately or when game behaviour
	/// is indicative that input should become stopped (Generic Loss of focus.)
	/// </summary>
	public void StopInput()
	{
		// Ignored when not editing, so repeated stops raise no extra events.
		if (!isEditing) return;

		isEditing = false;

		Restrict();
		
		// Invalid text reverts to the default on stop, so a field left empty or too short shows
		// its default again.
		if (! Validate())
		{
			inputText = defaultText;
		}
		
		RaiseUpdateEvent();
		
		keyboard = null;
	}
	
	
	void HandleInputInputAction (InputElement element, InputElement.InputAction action, IInput input)
	{
		// Remembers the camera handler of the latest input, so a later press anywhere on it ends
		// editing.
		cameraInput = input.GetInputCamera();
		
		if (action == InputElement.InputAction.DOWN)
		{
			StartInput();
		}
		
		if (action == InputElement.InputAction.OUT)
		{
			StopInput();
		}
	}
	
	void OnDisable()
	{
		// remove reference to input stuff
		cameraInput = null;
		
		input.inputAction -= HandleInputInputAction;
	}
}

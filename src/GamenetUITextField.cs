using UnityEngine;

/// <summary>
/// A text field of the account overlay: TextInputElement's editing and validation, with the text
/// shown (masked for a password) on its label.
/// </summary>
public class GamenetUITextField : TextInputElement
{
	public tk2dTextMesh label;
	
	void Start()
	{
		OnUpdate += ShowText;
		ShowText();
	}
	
	void ShowText()
	{
		label.text = GetDisplayText();
		label.Commit();
	}
}

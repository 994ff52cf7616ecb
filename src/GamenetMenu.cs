using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The overlay's row of view buttons (GamenetButtons with the icon given). Each is named after the
/// view it shows and is shown for the login state its type names.
/// </summary>
public class GamenetMenu : MonoBehaviour
{
	public enum ButtonType {ShowOnLogout, ShowOnLogin, ShowAlways};
	
	private List<InputElement> buttons = new List<InputElement>();
	private List<ButtonType> types = new List<ButtonType>();
	
	public void AddButton(string view, GeekSpriteReference icon, ButtonType type)
	{
		GameObject button = new GameObject(view);
		button.transform.parent = transform;
		button.AddComponent<GeekSprite>().SwapSprite(icon);
		button.AddComponent<GamenetButton>();
		
		InputElement input = button.GetComponent<InputElement>();
		input.inputAction += HandleInputAction;
		buttons.Add(input);
		types.Add(type);
	}
	
	public void Refresh(bool loggedIn)
	{
		for (int i = 0; i < buttons.Count; i++)
		{
			buttons[i].gameObject.SetActiveRecursively(types[i] == ButtonType.ShowAlways || (types[i] == ButtonType.ShowOnLogin) == loggedIn);
		}
	}
	
	/// <summary>
	/// The view of the first button shown.
	/// </summary>
	public string GetFirstView()
	{
		return buttons.Find(button => button.gameObject.active).name;
	}
	
	void HandleInputAction(InputElement element, InputElement.InputAction action, IInput input)
	{
		if (action == InputElement.InputAction.UP)
			GamenetOverlay.instance.ShowView(element.name);
	}
}

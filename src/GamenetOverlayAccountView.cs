using UnityEngine;
using ZenroRa;

/// <summary>
/// Shows the logged-in user and logs out; the overlay then moves on as the login state changes.
/// </summary>
public class GamenetOverlayAccountView : BaseGamenetView
{
	public tk2dTextMesh username;
	public InputElement logoutButton;
	
	void OnEnable()
	{
		logoutButton.inputAction += HandleLogoutButtonInputAction;
	}
	
	void OnDisable()
	{
		logoutButton.inputAction -= HandleLogoutButtonInputAction;
	}
	
	public override void Opened()
	{
		base.Opened();
		username.text = client.userManager.localUser.GetPresentableName();
		username.Commit();
	}
	
	void HandleLogoutButtonInputAction(InputElement element, InputElement.InputAction action, IInput input)
	{
		if (action == InputElement.InputAction.UP)
			client.Logout();
	}
}

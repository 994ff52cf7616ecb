using UnityEngine;
using ZenroRa;

/// <summary>
/// Logs in by user name and password. On success the overlay moves on by itself, as the login
/// state changes; a refusal is shown as an alert.
/// </summary>
public class GamenetOverlayLoginView : BaseGamenetView
{
	public GamenetUITextField username;
	public GamenetUITextField password;
	
	public GamenetUIForm form;
	public InputElement submitButton;
	
	void OnEnable()
	{
		form.submit += SubmitForm;
		submitButton.inputAction += HandleSubmitButtonInputAction;
	}
	
	void OnDisable()
	{
		form.submit -= SubmitForm;
		submitButton.inputAction -= HandleSubmitButtonInputAction;
	}
	
	void HandleSubmitButtonInputAction(InputElement element, InputElement.InputAction action, IInput input)
	{
		if (action == InputElement.InputAction.UP)
			SubmitForm();
	}
	
	void SubmitForm()
	{
		if (!username.Validate())
		{
			GamenetOverlay.ShowAlert("Enter a username");
		}
		else if (!password.Validate())
		{
			GamenetOverlay.ShowAlert("Enter a password");
		}
		else
		{
			overlay.ShowLoader("Logging in..");
			client.HandleRequest<LoginRequest, LoginRequestResult>(new LoginRequest(username.GetText(), password.GetText()), delegate(LoginRequest request, LoginRequestResult result, RequestState state) {
				overlay.HideLoader();
				if (state.result == RequestState.Result.ERROR)
					GamenetOverlay.ShowAlert(state.error.description);
			});
		}
	}
}

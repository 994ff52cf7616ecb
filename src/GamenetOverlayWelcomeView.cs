/*
 * First overlay screen: its buttons open the login or register views, create a guest account, or
 * start a Facebook login. Awake hides the Facebook button, and Start hides the guest button's
 * parent, when the extension disables them. Start also spreads the welcome text over the intro
 * meshes.
 */
using UnityEngine;
using ZenroRa;

public class GamenetOverlayWelcomeView : BaseGamenetView {

	public InputElement loginButton;
	public InputElement registerButton;
	public InputElement guestButton;
	public InputElement facebookButton;

	public tk2dTextMesh[] introText;

	protected override void Awake () {
		base.Awake();
		if(!overlay.extension.FacebookEnabled()) {
			facebookButton.gameObject.SetActiveRecursively(false);
		}
	}

	void Start() {
		if(!overlay.extension.AllowGuests()) {
			// Hiding the parent takes sibling content along with the button.
			guestButton.transform.parent.gameObject.SetActiveRecursively(false);
		}

		// Meshes with no matching part are hidden and extra parts dropped; two parts over three
		// meshes hide the third.
		string[] parts = overlay.extension.GetWelcomeIntroText().Split(new string[]{"\r\n", "/\n", "\n", "\\n"}, System.StringSplitOptions.None);
		GeekLog.Log<GamenetOverlayWelcomeView>(overlay.extension.GetWelcomeIntroText() + " " + parts.Length);

		for (int i = 0; i < introText.Length; i++) {
			if(parts.Length > i) {
				introText[i].text = parts[i];
				introText[i].Commit();
			} else {
				introText[i].gameObject.SetActiveRecursively(false);
			}
		}
	}

	void OnEnable () {
		facebookButton.inputAction += HandleFacebookButton;
		loginButton.inputAction += HandleInputAction;
		registerButton.inputAction += HandleInputAction;
		guestButton.inputAction += HandleInputAction;
		FacebookWrapper.OnFacebookFailed += HandleFacebookFail;
	}

	void HandleInputAction (InputElement element, InputElement.InputAction action, IInput input)
	{
		if(action != InputElement.InputAction.UP) {
			return;
		}

		if(element == loginButton) {
			overlay.ShowView<GamenetOverlayLoginView>();
		} else if(element == registerButton) {
			overlay.ShowView<GamenetOverlayRegisterView>();
		} else if(element == guestButton) {
			overlay.ShowLoader("Creating account..");
			// A parameterless register request creates the guest account. The loader is hidden on
			// success or failure, with an alert added on error.
			client.HandleRequest<RegisterRequest, RegisterRequestResult>(new RegisterRequest(), delegate(RegisterRequest request, RegisterRequestResult result, RequestState state) {
				if(state.result == RequestState.Result.ERROR) {
					GamenetOverlay.ShowAlert("Account creation failed..");
				}
				overlay.HideLoader();
			});
		}
	}

	void OnDisable () {
		facebookButton.inputAction -= HandleFacebookButton;
		loginButton.inputAction -= HandleInputAction;
		registerButton.inputAction -= HandleInputAction;
		guestButton.inputAction -= HandleInputAction;
		FacebookWrapper.OnFacebookFailed -= HandleFacebookFail;
	}

	void HandleFacebookFail () {
		overlay.HideLoader();
		GamenetOverlay.ShowAlert("Facebook connected failed..");
	}

	void HandleFacebookButton (InputElement element, InputElement.InputAction action, IInput input)
	{
		if(action == InputElement.InputAction.UP){
			// Logs in when there is no session; otherwise hands the existing session to the
			// wrapper's new-session handling.
			if(!FacebookWrapper.IsLoggedIn()) {
				FacebookWrapper.Login();
			} else {
				FacebookWrapper.HandleNewSession();
			}
		}
	}
}

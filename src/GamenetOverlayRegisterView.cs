/*
 * Registration form with four text fields, a submit button or form submit, and an opt-in toggle.
 * Submitting validates the fields in order, rejects ages under 13, then sends a register request.
 * On success it returns the overlay to its default view; otherwise it alerts the server's error.
 * Each frame, LateUpdate fades each tick toward white when its field is valid and gray when not.
 */
using UnityEngine;
using ZenroRa;

public class GamenetOverlayRegisterView : BaseGamenetView {

	public GamenetUITextField username;
	public GamenetUITextField email;
	public GamenetUITextField password;
	public GamenetUITextField age;

	public GamenetUIForm form;
	public InputElement submitButton;
	public InputElement termsButton;
	public InputElement policyButton;
	public InputElement optInButton;

	public GeekSprite usernameTick;
	public GeekSprite emailTick;
	public GeekSprite passwordTick;
	public GeekSprite ageTick;
	public GeekSprite optInTick;

	public tk2dTextMesh introText;

	/// <summary>
	/// Starts on; each release on the opt-in button flips it, and it is sent with the request.
	/// </summary>
	bool optIn = true;

	void OnEnable () {
		form.submit += HandleFormSubmit;
		submitButton.inputAction += HandleSubmitButtonInputAction;
		termsButton.inputAction += HandleTermsInputAction;
		policyButton.inputAction += HandleTermsPolicyAction;
		optInButton.inputAction += HandleOptinButtonAction;
	}

	void HandleOptinButtonAction (InputElement element, InputElement.InputAction action, IInput input)
	{
		if(action == InputElement.InputAction.UP) {
			optIn = !optIn;
		}
	}

	void Start() {
		introText.text = overlay.extension.GetRegisterIntroText();
		introText.Commit();
	}

	void HandleTermsInputAction (InputElement element, InputElement.InputAction action, IInput input)
	{
		if(action == InputElement.InputAction.UP) {
		}
	}

	void HandleTermsPolicyAction (InputElement element, InputElement.InputAction action, IInput input)
	{
		if(action == InputElement.InputAction.UP) {
		}
	}

	void HandleSubmitButtonInputAction (InputElement element, InputElement.InputAction action, IInput input)
	{
		if(action == InputElement.InputAction.UP) {
			SubmitForm();
		}
	}

	void SubmitForm () {
		// The age text is parsed only after all four fields validate.
		if(username.Validate() && email.Validate() && password.Validate() && age.Validate()) {
			// Age 13 passes; 12 gets the under-13 alert.
			if(int.Parse(age.GetText()) >= 13) {
				GeekLog.Log<GamenetOverlayRegisterView>("Register: " + username.GetText() + " " + email.GetText());
				ZenroRa.DallenexClientAPI.instance.HandleRequest<ZenroRa.RegisterRequest, ZenroRa.RegisterRequestResult>(new RegisterRequest(username.GetText(), password.GetText(), email.GetText(), optIn, int.Parse(age.GetText())), delegate(RegisterRequest request, RegisterRequestResult result, RequestState state) {
					// The response is dropped if the view is gone by the time it arrives.
					if(!isAlive) {
						return;
					}
					if(state.result == RequestState.Result.ERROR) {
						GamenetOverlay.ShowAlert(state.error.description);
					} else {
						overlay.ShowDefaultView();
					}
				});
			} else {
				GamenetOverlay.ShowAlert("I'm sorry, you can't register\nif you are under 13.");
	        }
		} else if(!username.Validate()) {
			GamenetOverlay.ShowAlert("Enter a username");
		} else if(!email.Validate()) {
			GamenetOverlay.ShowAlert("Enter an email");
		} else if(!password.Validate()) {
			GamenetOverlay.ShowAlert("Enter a password");
		}  else if(!age.Validate()) {
			GamenetOverlay.ShowAlert("Enter your age");
		}
	}

	void HandleFormSubmit () {
		SubmitForm();
	}

	void LateUpdate () {
		// Moves the colour 5% of the way toward its target each frame: gray 0.5 heading to white
		// goes 0.5, 0.525, 0.549. All four corners get the same colour.
		Color c = usernameTick.config.colors[0] - (usernameTick.config.colors[0] - (username.Validate() ? Color.white : Color.gray)) * 0.05f;
		usernameTick.config.colors = new Color[]{c, c, c, c};
		usernameTick.UpdateColors();

		c = emailTick.config.colors[0] - (emailTick.config.colors[0] - (email.Validate() ? Color.white : Color.gray)) * 0.05f;
		emailTick.config.colors = new Color[]{c, c, c, c};
		emailTick.UpdateColors();

		c = passwordTick.config.colors[0] - (passwordTick.config.colors[0] - (password.Validate() ? Color.white : Color.gray)) * 0.05f;
		passwordTick.config.colors = new Color[]{c, c, c, c};
		passwordTick.UpdateColors();

		c = ageTick.config.colors[0] - (ageTick.config.colors[0] - (age.Validate() ? Color.white : Color.gray)) * 0.05f;
		ageTick.config.colors = new Color[]{c, c, c, c};
		ageTick.UpdateColors();

		// The opt-in tick moves 20% per frame toward opaque black when on and transparent white
		// when off.
		c = optInTick.config.colors[0] - (optInTick.config.colors[0] - (optIn ? Color.black : new Color(1, 1, 1, 0))) * 0.2f;
		optInTick.config.colors = new Color[]{c, c, c, c};
		optInTick.UpdateColors();
	}

	void OnDisable () {
		form.submit -= HandleFormSubmit;
		submitButton.inputAction -= HandleSubmitButtonInputAction;
		termsButton.inputAction -= HandleTermsInputAction;
		policyButton.inputAction -= HandleTermsPolicyAction;
		optInButton.inputAction -= HandleOptinButtonAction;
	}
}

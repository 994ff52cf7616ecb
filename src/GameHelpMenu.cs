/*
 * Help window with two buttons: continue resets the time scale and closes the window, and view
 * online opens the help URL from the game settings in an Android web view.
 */
using UnityEngine;

public class GameHelpMenu : Window2 {
	public InputElement continueButton;
	public InputElement viewOnlineButton;
	public tk2dTextMesh titleLabel;

	protected override void Enable () {
		continueButton.inputAction += OnInputAction;
		viewOnlineButton.inputAction += OnInputAction;
	}

	protected override void Disable () {
		continueButton.inputAction -= OnInputAction;
		viewOnlineButton.inputAction -= OnInputAction;
	}

	private void OnInputAction (InputElement target, InputElement.InputAction action, IInput input) {
		if (action == InputElement.InputAction.UP) {
			if (target == continueButton) {
				// Sets time scale back to 1 before closing, so game time runs at normal speed
				// again.
				Time.timeScale = 1f;
				CloseSelf();
			}
			else if (target == viewOnlineButton) {
				EtceteraAndroid.showWebView("Battle Monkeys Help", GameSettings.instance.definition.helpURL);
			}
		}
	}
}

using UnityEngine;
using System.Collections;

/// <summary>
/// A message with an OK button, or yes and no buttons, as the parameters' buttonConfig says. A
/// button closes the window and then runs its function; an alert from the settings is reported to
/// Alerts with the pressed button's text, which runs that button's actions and lets the next alert
/// show.
/// </summary>
public class AlertMenu : Window2 {
	public delegate void ClickAction();

	public InputElement okButton;
	public InputElement yesButton;
	public InputElement noButton;
	public tk2dTextMesh bodyText;
	public tk2dTextMesh okLabel;
	public tk2dTextMesh yesLabel;
	public tk2dTextMesh noLabel;

	private AlertMenuParams param;

	protected override void Enable()
	{
		okButton.inputAction += OnInputAction;
		yesButton.inputAction += OnInputAction;
		noButton.inputAction += OnInputAction;
	}

	protected override void Disable()
	{
		okButton.inputAction -= OnInputAction;
		yesButton.inputAction -= OnInputAction;
		noButton.inputAction -= OnInputAction;
	}

	private void OnInputAction(InputElement target, InputElement.InputAction action, IInput input)
	{
		if(action == InputElement.InputAction.UP)
		{
			if(target == okButton)
			{
				Press(param.okText, param.okFunc);
			}
			else if(target == yesButton)
			{
				Press(param.yesText, param.yesFunc);
			}
			else if(target == noButton)
			{
				Press(param.noText, param.noFunc);
			}
		}
	}

	private void Press(string buttonText, ClickAction func)
	{
		// Closed before the function runs, so a window the function opens is not closed by this one.
		CloseSelf();
		if(param.alert != null)
		{
			Alerts.CloseAlert(param.alert, buttonText);
		}
		if(func != null) func();
	}

	protected override IEnumerator ProcessOpen(Window2Params parameters)
	{
		// Opened without parameters (AlertNotEnoughCoinsMenu from ChoosePurchaseMenu,
		// AlertAwardedInfEnergyMenu) it keeps the scene's text and shows OK.
		param = parameters as AlertMenuParams ?? new AlertMenuParams();
		SetText(bodyText, param.text);
		SetText(okLabel, param.okText);
		SetText(yesLabel, param.yesText);
		SetText(noLabel, param.noText);
		okButton.gameObject.SetActiveRecursively(param.buttonConfig == AlertMenuButtonConfig.OK);
		yesButton.gameObject.SetActiveRecursively(param.buttonConfig == AlertMenuButtonConfig.YESNO);
		noButton.gameObject.SetActiveRecursively(param.buttonConfig == AlertMenuButtonConfig.YESNO);

		OnOpenComplete();
		yield break;
	}

	private void SetText(tk2dTextMesh label, string text)
	{
		if(text != null)
		{
			label.text = text;
			label.Commit();
		}
	}
}

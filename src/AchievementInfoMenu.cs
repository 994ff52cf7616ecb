/*
 * Fills the window's name and description text from the achievement it is opened with, and on
 * release of the close button closes itself and then calls the optional close function.
 * ProcessOpen must have stored param before any press is handled.
 */
using System.Collections;

/// <summary>
/// Shows one achievement's name and description; the close button closes it and runs closeFunc.
/// </summary>
public class AchievementInfoMenu : Window2 {
	public InputElement closeButton;
	public tk2dTextMesh nameText;
	public tk2dTextMesh descriptionText;

	private AchievementInfoMenuParams param;

	protected override void Enable()
	{
		closeButton.inputAction += OnInputAction;
	}

	protected override void Disable()
	{
		closeButton.inputAction -= OnInputAction;
	}

	private void OnInputAction(InputElement target, InputElement.InputAction action, IInput input)
	{
		if(action == InputElement.InputAction.UP && target == closeButton)
		{
			CloseSelf();
			if(param.closeFunc != null) param.closeFunc();
		}
	}

	protected override IEnumerator ProcessOpen(Window2Params parameters)
	{
		// The cast accepts AchievementInfoMenuParams or a subclass such as
		// AchievementAlertMenuParams; any other parameters type throws here.
		param = (AchievementInfoMenuParams)parameters;
		nameText.text = param.achievement.name;
		nameText.Commit();
		descriptionText.text = param.achievement.description;
		descriptionText.Commit();

		OnOpenComplete();
		yield break;
	}
}

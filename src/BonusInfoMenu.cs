using UnityEngine;
using System.Collections;

/// <summary>
/// The first-time hint for a bonus: its title and description. Showing it sets the bonus's
/// "shownHint&lt;id&gt;" flag that BonusManager checks, so each hint shows once; OK closes it.
/// </summary>
public class BonusInfoMenu : Window2 {
	public InputElement okButton;
	public tk2dTextMesh titleText;
	public tk2dTextMesh descriptionText;

	protected override void Enable()
	{
		okButton.inputAction += OnInputAction;
	}

	protected override void Disable()
	{
		okButton.inputAction -= OnInputAction;
	}

	private void OnInputAction(InputElement target, InputElement.InputAction action, IInput input)
	{
		if(action == InputElement.InputAction.UP && target == okButton)
		{
			CloseSelf();
		}
	}

	protected override IEnumerator ProcessOpen(Window2Params parameters)
	{
		BonusInfo bonusInfo = ((BonusInfoMenuParams)parameters).bonusInfo;
		titleText.text = bonusInfo.title;
		titleText.Commit();
		descriptionText.text = bonusInfo.description;
		descriptionText.Commit();
		PlayerPrefs.SetInt("shownHint" + bonusInfo.id, 1);

		OnOpenComplete();
		yield break;
	}
}

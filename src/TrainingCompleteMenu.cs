/*
 * Shown when training ends: it awards a one-time coin bonus, records the training achievement, and
 * on Continue loads either a multiplayer game or the cave scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TrainingCompleteMenu : Window2 {
	public InputElement continueButton;
	
	public GameObject rewardLabel;
	public GameObject coinsLabel;
	
	protected override void Enable()
	{
		continueButton.inputAction += OnInputAction;
		
		// Enable runs from OnOpenComplete, so the reward is granted only once the window has
		// finished opening.
		StartCoroutine(DoAchievement());
	}
	
	protected override void Disable()
	{
		continueButton.inputAction -= OnInputAction;
	}
	
	private IEnumerator DoAchievement() {
		// The lite build and repeat completions get no coins, and the reward labels are hidden to
		// match.
		if (Jungle.GetInstance().isLite || AchievementManager.GetInstance().GetAchievement(AchievementType.TRAINING_COMPLETE).IsComplete()) {
			rewardLabel.SetActiveRecursively(false);
			coinsLabel.SetActiveRecursively(false);
		} else {
			PlayerProfile.GetInstance().coins.AddAmount(100);
			PlayerPrefs.Save();
		}
		yield return new WaitForSeconds(0.2f); // this delay just purely times the achievement unlock display better.
		AchievementManager.GetInstance().RecordAchievement(AchievementType.TRAINING_COMPLETE);
	}
	
	private void OnInputAction (InputElement target, InputElement.InputAction action, IInput input)
	{
		if (action != InputElement.InputAction.DOWN)
			return;

		if (target == continueButton)
		{
			CloseSelf();
			// A setting of 1 sends the player straight into a game in SERVER mode; any other value
			// returns to the cave.
			if (GameSettings.instance.definition.straightToMultiplayer == 1) {
				GameModeSettings.mode = GameMode.SERVER;
				SceneLoader.GetInstance().LoadScene ("Game");
			} else {
				SceneLoader.GetInstance().LoadScene ("Cave");
			}
		}
	}
}

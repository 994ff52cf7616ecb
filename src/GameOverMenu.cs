/*
 * Shows the end-of-match screen. ProcessOpen stores the params, lights the medal and message for
 * the finishing position, credits and displays rewards, and picks among the energy, share and
 * three gamenet panels by game mode and login state before tracking the result. Enable reads the
 * same params, so param must already be set by ProcessOpen. It records achievements, disconnects a
 * server match, fires alerts and reports reward actions. Button releases replay, load the Cave
 * scene or open the wall-post dialog. Replaying a server match with no energy offers a jump to the
 * energy store instead.
 */
using ZenroRa;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

[Serializable]
public class GameOverMenu : Window2
{
	public GameObject mainPanel;

	public InputElement playAgainButton;

	public InputElement mainMenuButton;

	public InputElement facebookShareButton;

	public GameObject coinsLabel;

	public GameObject gemsLabel;

	public GameObject energyLabel;

	public GameObject energyPanel;

	public tk2dTextMesh energyAmount;

	public tk2dTextMesh prizeCoins;

	public tk2dTextMesh prizeGems;

	public tk2dTextMesh prizeEnergy;

	public tk2dTextMesh prizeXP;

	public tk2dTextMesh infoLabel1;

	public tk2dSprite[] medals;

	private GameOverMenuParams param;

	public GamenetMultiGameOverReg gamenetMultiLoggedIn;

	public GamenetMultiGameOverUnreg gamenetMultiUnreg;

	public GamenetSingleGameOver gamenetSingle;

	protected override void Enable()
	{
		this.playAgainButton.inputAction += new InputElement.OnInputAction(this.OnInputAction);
		this.mainMenuButton.inputAction += new InputElement.OnInputAction(this.OnInputAction);
		this.facebookShareButton.inputAction += new InputElement.OnInputAction(this.OnInputAction);
		AchievementManager achievementManager = AchievementManager.GetInstance();
		achievementManager.ProcessRecordedAchievements();
		if (this.param.pos == 1)
		{
			achievementManager.RecordAchievement(AchievementType.FIRST_WIN);
			// UNTOUCHABLE needs both a win and a healthLost of exactly zero on the local player.
			if (GamePlayer.me.healthLost == 0)
			{
				achievementManager.RecordAchievement(AchievementType.UNTOUCHABLE);
			}
		}
		// The thresholds nest, so every lower tier is recorded too. A streak of 7 records
		// HOT_STREAK_1 to 3, and a streak of 2 records none.
		if (this.param.streak >= 3)
		{
			achievementManager.RecordAchievement(AchievementType.HOT_STREAK_1);
			if (this.param.streak >= 5)
			{
				achievementManager.RecordAchievement(AchievementType.HOT_STREAK_2);
				if (this.param.streak >= 7)
				{
					achievementManager.RecordAchievement(AchievementType.HOT_STREAK_3);
					if (this.param.streak >= 10)
					{
						achievementManager.RecordAchievement(AchievementType.HOT_STREAK_4);
						if (this.param.streak >= 15)
						{
							achievementManager.RecordAchievement(AchievementType.HOT_STREAK_5);
						}
					}
				}
			}
		}
		if (GameModeSettings.mode == GameMode.SERVER)
		{
			BMSmartFoxManager.GetInstance().Disconnect();
		}
		AlertGroupDefinition alert = default(AlertGroupDefinition);
		if (GameSettings.instance.definition.GetAlert(ref alert, "GameOver"))
		{
			Alerts.TryTriggerAlert(alert);
		}
		// The general reward action is reported for every finish; the win action below is added
		// only for position 1.
		TapjoyManager.GetInstance().RewardAction("TAPJOY_GAME_OVER_ACTION_ID");
		if (this.param.pos == 1)
		{
			TapjoyManager.GetInstance().RewardAction("TAPJOY_GAME_OVER_WIN_ACTION_ID");
			AlertGroupDefinition winAlert = default(AlertGroupDefinition);
			if (GameSettings.instance.definition.GetAlert(ref winAlert, "GameOverWin"))
			{
				Alerts.TryTriggerAlert(winAlert);
			}
		}
	}

	private IEnumerator DoTimedTest()
	{
		yield return new WaitForSeconds(5f);
		SceneLoader.GetInstance().LoadScene("Cave");
		yield break;
	}

	protected override void Disable()
	{
		this.playAgainButton.inputAction -= new InputElement.OnInputAction(this.OnInputAction);
		this.mainMenuButton.inputAction -= new InputElement.OnInputAction(this.OnInputAction);
		this.facebookShareButton.inputAction -= new InputElement.OnInputAction(this.OnInputAction);
	}

	private void OnInputAction(InputElement target, InputElement.InputAction action, IInput input)
	{
		if (action == InputElement.InputAction.UP)
		{
			if (target == this.playAgainButton)
			{
				// Only server matches check energy before replaying; any other mode reloads the
				// Game scene directly.
				if (GameModeSettings.mode == GameMode.SERVER)
				{
					if (PlayerProfile.GetInstance().energy.GetAmount() > 0)
					{
						SceneLoader.GetInstance().LoadScene("Game");
					}
					else
					{
						// The alert's yes action is GoToEnergyStore, which loads the Cave scene
						// with GetEnergyMenu set as the start window.
						WindowManager2.GetInstance("Alerts").OpenWindow("AlertNotEnoughEnergyMenu", new AlertNotEnoughEnergyMenuParams
						{
							yesFunc = new AlertMenu.ClickAction(this.GoToEnergyStore)
						});
					}
				}
				else
				{
					SceneLoader.GetInstance().LoadScene("Game");
				}
			}
			else if (target == this.mainMenuButton)
			{
				SceneLoader.GetInstance().LoadScene("Cave");
			}
			else if (target == this.facebookShareButton)
			{
				FacebookWrapper.ShowWallPostDialog();
			}
		}
	}

	private void GoToEnergyStore()
	{
		// The override is set before LoadScene, so the value is in place when the Cave scene
		// loads.
		GameModeSettings.overrideStartWindow = "GetEnergyMenu";
		SceneLoader.GetInstance().LoadScene("Cave");
	}

	protected override IEnumerator ProcessOpen(Window2Params parameters)
	{
		Debug.Log("GameOverSingleMenu.ProcessOpen");
		Debug.Log("---parameters:" + parameters);
		this.param = (GameOverMenuParams)parameters;
		Debug.Log("---param:" + this.param);
		Debug.Log("---param.pos:" + this.param.pos);
		// pos is one-based: position 2 lights medals[1]. A pos below 1 or past the array length
		// throws.
		this.medals[this.param.pos - 1].gameObject.SetActiveRecursively(true);
		switch (param.pos)
		{
		case 1:
			this.infoLabel1.text = "WELL DONE!";
			break;
		case 2:
			this.infoLabel1.text = "NOT BAD!";
			break;
		case 3:
			this.infoLabel1.text = "TRY HARDER!";
			break;
		case 4:
			this.infoLabel1.text = "UNLUCKY...";
			break;
		}
		this.infoLabel1.Commit();
		// Rewards are credited to the profile here, each time this window opens with these params.
		this.ProcessRewards();
		// The energy panel starts hidden, so LOCAL and other modes end with no energy panel. Only
		// a server match with at most 99999 energy shows it; for example, 12 energy shows the
		// panel reading 12.
		this.energyPanel.SetActiveRecursively(false);
		if (this.param.gameMode == GameMode.SERVER)
		{
			if (PlayerProfile.GetInstance().energy.GetAmount() > 99999)
			{
				this.energyPanel.SetActiveRecursively(false);
			}
			else
			{
				this.energyPanel.SetActiveRecursively(true);
				this.energyAmount.text = PlayerProfile.GetInstance().energy.GetAmount().ToString();
				this.energyAmount.Commit();
			}
		}
		// The share button also starts hidden. It comes back only for a logged-in server player
		// who is logged into Facebook and whose local user has a non-empty facebook ID.
		this.facebookShareButton.gameObject.SetActiveRecursively(false);
		if (this.param.gameMode == GameMode.SERVER)
		{
			this.gamenetSingle.gameObject.SetActiveRecursively(false);
			if (DallenexClientAPI.instance.isLoggedIn)
			{
				if (FacebookWrapper.IsLoggedIn() && !string.IsNullOrEmpty(DallenexClientAPI.instance.userManager.localUser.facebookID))
				{
					this.facebookShareButton.gameObject.SetActiveRecursively(true);
				}
				this.gamenetMultiLoggedIn.gameObject.SetActiveRecursively(true);
				this.gamenetMultiUnreg.gameObject.SetActiveRecursively(false);
				this.gamenetMultiLoggedIn.Populate(this.param.oldRating, this.param.newRating);
			}
			else
			{
				this.gamenetMultiUnreg.gameObject.SetActiveRecursively(true);
				this.gamenetMultiLoggedIn.gameObject.SetActiveRecursively(false);
			}
		}
		else if (this.param.gameMode == GameMode.LOCAL)
		{
			this.gamenetSingle.gameObject.SetActiveRecursively(true);
			this.gamenetMultiUnreg.gameObject.SetActiveRecursively(false);
			this.gamenetMultiLoggedIn.gameObject.SetActiveRecursively(false);
		}
		this.OnOpenComplete();
		RawplotItem trackingItem = default(RawplotItem);
		if (GameSettings.instance.definition.GetRawplotItem(ref trackingItem, "GameOver"))
		{
			trackingItem.stringParamOne = this.param.gameMode.ToString();
			trackingItem.intParamOne = this.param.pos.ToString();
			Rawplot.Track(trackingItem);
		}
		// Vector3 is a struct, so the copy is edited and written back; only z changes, to 0.
		Vector3 pos = this.mainPanel.transform.localPosition;
		pos.z = 0f;
		this.mainPanel.transform.localPosition = pos;
		yield break;
	}

	private void ProcessRewards()
	{
		// Only one of the gems and coins labels shows, and gems take priority. Gems 2 with coins
		// 150 shows "+ 2" and hides the coins label, yet both amounts are credited below. Gems 0
		// with coins 150 shows "+ 150", and coins 0 shows "+ 0". Negative coins with no gems
		// toggles neither label.
		if (this.param.gems > 0)
		{
			this.coinsLabel.SetActiveRecursively(false);
			this.gemsLabel.SetActiveRecursively(true);
			this.prizeGems.text = "+ " + this.param.gems;
			this.prizeGems.Commit();
		}
		else if (this.param.coins >= 0)
		{
			this.coinsLabel.SetActiveRecursively(true);
			this.gemsLabel.SetActiveRecursively(false);
			this.prizeCoins.text = "+ " + this.param.coins;
			this.prizeCoins.Commit();
		}
		// Both amounts are credited unconditionally, even when zero.
		PlayerProfile.GetInstance().gems.AddAmount(this.param.gems);
		PlayerProfile.GetInstance().coins.AddAmount(this.param.coins);
		// Energy is shown and credited only when positive; otherwise its label is hidden and the
		// profile's energy is left alone.
		if (this.param.energy > 0)
		{
			this.prizeEnergy.text = "+ " + this.param.energy;
			this.prizeEnergy.Commit();
			this.energyLabel.SetActiveRecursively(true);
			PlayerProfile.GetInstance().energy.AddAmount(this.param.energy);
		}
		else
		{
			this.energyLabel.SetActiveRecursively(false);
		}
	}
}

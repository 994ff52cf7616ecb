/*
 * Shows an end-of-match screen with play-again, main-menu and upgrade buttons. ProcessOpen stores
 * the params, lights the medal and message for the finishing position, tracks the result and
 * resets the panel's depth. Enable wires the three buttons and fires alerts, and it reads
 * param.pos, so param must already be set by ProcessOpen or the access throws. Button releases go
 * through one handler: it reloads the Game scene if energy remains, loads the Cave scene, or
 * tracks an upgrade click and opens the store page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

[Serializable]
public class GameOverLiteMenu : Window2
{
	public GameObject mainPanel;

	public InputElement playAgainButton;

	public InputElement mainMenuButton;

	public InputElement upgradeButton;

	public tk2dSprite[] medals;

	public tk2dTextMesh infoLabel1;

	private GameOverLiteMenuParams param;

	protected override void Enable()
	{
		this.playAgainButton.inputAction += new InputElement.OnInputAction(this.OnInputAction);
		this.mainMenuButton.inputAction += new InputElement.OnInputAction(this.OnInputAction);
		this.upgradeButton.inputAction += new InputElement.OnInputAction(this.OnInputAction);
		if (GameModeSettings.mode == GameMode.SERVER)
		{
			BMSmartFoxManager.GetInstance().Disconnect();
		}
		AlertGroupDefinition alert = default(AlertGroupDefinition);
		if (GameSettings.instance.definition.GetAlert(ref alert, "GameOverLite"))
		{
			Alerts.TryTriggerAlert(alert);
		}
		// Position 1 is a win, so the win alert fires on top of the general one.
		if (this.param.pos == 1)
		{
			AlertGroupDefinition winAlert = default(AlertGroupDefinition);
			if (GameSettings.instance.definition.GetAlert(ref winAlert, "GameOverLiteWin"))
			{
				Alerts.TryTriggerAlert(winAlert);
			}
		}
	}

	protected override void Disable()
	{
		// Each new delegate equals the one added in Enable, because delegate equality compares
		// target and method, so the removal matches.
		this.playAgainButton.inputAction -= new InputElement.OnInputAction(this.OnInputAction);
		this.mainMenuButton.inputAction -= new InputElement.OnInputAction(this.OnInputAction);
		this.upgradeButton.inputAction -= new InputElement.OnInputAction(this.OnInputAction);
	}

	private void OnInputAction(InputElement target, InputElement.InputAction action, IInput input)
	{
		if (action == InputElement.InputAction.UP)
		{
			if (target == this.playAgainButton)
			{
				// With zero or less energy the press is ignored and the screen stays open.
				if (PlayerProfile.GetInstance().energy.GetAmount() > 0)
				{
					SceneLoader.GetInstance().LoadScene("Game");
				}
			}
			else if (target == this.mainMenuButton)
			{
				SceneLoader.GetInstance().LoadScene("Cave");
			}
			else if (target == this.upgradeButton)
			{
				RawplotItem rpItem = default(RawplotItem);
				if (GameSettings.instance.definition.GetRawplotItem(ref rpItem, "Lite_ClickUpgrade"))
				{
					rpItem.stringParamOne = "GameOver";
					Rawplot.Track(rpItem);
				}
				Application.OpenURL("market://details?id=com.example.fullgame");
			}
		}
	}

	private void GoToMainMenu()
	{
		SceneLoader.GetInstance().LoadScene("Cave");
	}

	protected override IEnumerator ProcessOpen(Window2Params parameters)
	{
		Debug.Log("GameOverSingleMenu.ProcessOpen");
		Debug.Log("---parameters:" + parameters);
		this.param = (GameOverLiteMenuParams)parameters;
		Debug.Log("---param:" + this.param);
		Debug.Log("---param.pos:" + this.param.pos);
		// pos is one-based: position 1 lights medals[0]. A pos below 1 or past the array length
		// throws.
		this.medals[this.param.pos - 1].gameObject.SetActiveRecursively(true);
		// A position outside 1 to 4 leaves the label text as it was, though Commit still runs.
		switch (this.param.pos)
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
		this.OnOpenComplete();
		RawplotItem trackingItem = default(RawplotItem);
		if (GameSettings.instance.definition.GetRawplotItem(ref trackingItem, "GameOverLite"))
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
}

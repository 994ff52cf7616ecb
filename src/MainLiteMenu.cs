/*
 * Runs a reduced main menu window whose panel slides in and out along x. Its buttons start a local
 * game against a fixed AI level, start an online game limited to a daily allowance, open options,
 * open the store page to upgrade, or step the cave camera. Start parks the panel 37 units to the
 * right and hides the arrows. ProcessOpen then slides the panel in, and only after that are the
 * arrows and the selected monkey's info shown. Enable and Disable add and remove the same
 * handlers, so every listed button reports to the one OnInputAction dispatcher, and the
 * multiplayer button is redrawn whenever the shared game settings change.
 */
using System;
using System.Collections;
using UnityEngine;

public class MainLiteMenu : Window2
{
	public GameObject mainPanel;
	
	public InputElement singlePlayerButton;
	public InputElement multiplayerButton;
	public InputElement upgradeButton;
	public InputElement upgrade0Button;
	
	public GameObject multiplayerDisabled;
	public InputElement upgradeToUnlockButton;
	public tk2dTextMesh multiplayerDisabledLabel;
	
	public InputElement leftSelectButton;
	public InputElement rightSelectButton;

	public InputElement optionsButton;
	
	public MonkeyInfoPanel monkeyInfoPanel;
	
	public GameObject loadingIcon1;
	public GameObject loadingIcon2;


	/// <summary>
	/// Panel x when shown, read from the scene in Start; the hidden x is this plus 37, so the slide
	/// distance is fixed at 37 units.
	/// </summary>
	private float mainPanelInX;
	private float mainPanelOutX;
	
	private float custButInY;
	private float custButOutY;
	
	protected override void Start()
	{
		loadingIcon1.SetActiveRecursively(false);
		loadingIcon2.SetActiveRecursively(false);
		
		mainPanelInX = mainPanel.transform.localPosition.x;
		mainPanelOutX = mainPanelInX + 37;
		// Parks the panel at the hidden x before the first open so AnimateIn has a distance to
		// slide; y and z keep their scene values.
		mainPanel.transform.localPosition = new Vector3(mainPanelOutX, mainPanel.transform.localPosition.y, mainPanel.transform.localPosition.z);
		
		
		// The arrows stay hidden until the open animation ends, when CheckValidArrows decides
		// which ones to show.
		leftSelectButton.gameObject.SetActiveRecursively(false);
		rightSelectButton.gameObject.SetActiveRecursively(false);
		
		// Applies the current multiplayer setting once at start; later changes arrive through
		// gameSettingsUpdated, which Enable subscribes to.
		HandleSettingsUpdated();
		base.Start();
	}
	
	protected override void Enable()
	{
		// Each subscription here has a matching removal in Disable. A button added to only one of
		// the two lists either stays attached after the window is disabled or never responds.
		singlePlayerButton.inputAction += OnInputAction;
		multiplayerButton.inputAction += OnInputAction;
		upgradeButton.inputAction += OnInputAction;
		upgrade0Button.inputAction += OnInputAction;
		optionsButton.inputAction += OnInputAction;
		
		upgradeToUnlockButton.inputAction += OnInputAction;

		leftSelectButton.inputAction += OnInputAction;
		rightSelectButton.inputAction += OnInputAction;

		
		// Shows the alert group stored under the MainMenu key, only if the settings define one.
		AlertGroupDefinition alertGroup = new AlertGroupDefinition();
		if (GameSettings.instance.definition.GetAlert(ref alertGroup, "MainMenu"))
		{
			Alerts.TryTriggerAlert(alertGroup);
		}
		
		TapjoyManager.GetInstance();
		
		GameSettings.gameSettingsUpdated += HandleSettingsUpdated;
		
		// Settings more than 300 seconds (60*5) old are asked to refresh each time the window is
		// enabled.
		if(GameSettings.instance.secondsSinceLastUpdate > 60*5){	
			GameSettings.instance.RefreshGameSettings();
		}
	}
	
	IEnumerator DoTimedTest()
	{
		yield return new WaitForSeconds(5);
		
		GameModeSettings.currentAILevel = Jungle.GetInstance().aiLevels[0];
		GameModeSettings.mode = GameMode.LOCAL;
		SceneLoader.GetInstance().LoadScene("Game");
	}
	
	protected override void Disable()
	{
		singlePlayerButton.inputAction -= OnInputAction;
		multiplayerButton.inputAction -= OnInputAction;
		upgradeButton.inputAction -= OnInputAction;
		upgrade0Button.inputAction -= OnInputAction;
		optionsButton.inputAction -= OnInputAction;
		upgradeToUnlockButton.inputAction -= OnInputAction;

		leftSelectButton.inputAction -= OnInputAction;
		rightSelectButton.inputAction -= OnInputAction;

		GameSettings.gameSettingsUpdated -= HandleSettingsUpdated;
	}
	
	private void HandleSettingsUpdated()
	{
		// Does nothing when no multiplayer button is assigned. Otherwise exactly one of the button
		// and the disabled notice is active. The notice shows the configured message in upper
		// case, and Commit makes the text mesh display the new text.
		if(multiplayerButton != null)
		{
			if( GameSettings.instance.definition.isMultiplayerEnabled )
			{
				multiplayerButton.gameObject.SetActiveRecursively(true);
				multiplayerDisabled.gameObject.SetActiveRecursively(false);
			}
			else
			{
				multiplayerButton.gameObject.SetActiveRecursively(false);
				multiplayerDisabled.gameObject.SetActiveRecursively(true);
				multiplayerDisabledLabel.text = GameSettings.instance.definition.multiplayerDisableMessage.ToUpper();
				multiplayerDisabledLabel.Commit();
			}
		}
	}
	
	private void OnInputAction(InputElement target, InputElement.InputAction action, IInput input)
	{
		// Only UP actions are handled; every other action from the same buttons is ignored.
		if(action == InputElement.InputAction.UP)
		{
			if (target == singlePlayerButton)
			{
				// Single player always starts a local game against the AI level at index 1.
				GoToGame(Jungle.GetInstance().aiLevels[1]);
			}
			else if (target == multiplayerButton)
			{
				// The multiplayer allowance resets once per UTC day. mpDate holds the last date
				// seen as a string, and when today's string differs, mpLeft is refilled to
				// multiplayerLiteCount. With a count of 3, the first tap of a new day stores the
				// date, sets 3, launches and leaves 2; the fourth tap that day shows the tired-out
				// alert.
				DateTime currDate = DateTime.UtcNow;
				string mpDateString = PlayerPrefs.GetString("mpDate", String.Empty);
				if (mpDateString != currDate.Date.ToString())
				{
					PlayerPrefs.SetString("mpDate", currDate.Date.ToString());
					PlayerPrefs.SetInt("mpLeft", GameSettings.instance.definition.multiplayerLiteCount);
				}
				
				// The default here only matters if mpLeft was never stored, and the reset above
				// always stores it on the first tap of a day.
				int mpLeft = PlayerPrefs.GetInt("mpLeft", GameSettings.instance.definition.multiplayerLiteCount);
				Debug.Log("mpLeft:"+mpLeft);
				
				if (mpLeft > 0)
				{
					// The allowance is spent before the scene load is requested.
					PlayerPrefs.SetInt("mpLeft", mpLeft-1);

					GameModeSettings.mode = GameMode.SERVER;
					SceneLoader.GetInstance().LoadScene("Game");
				}
				else
				{
					WindowManager2.GetInstance("Alerts").OpenWindowOverlay("AlertMenu", new AlertMenuParams(){text = "Your monkey is tired out! Come back tomorrow or upgrade now for unlimited multiplayer!"});
				}
			}
			else if (target == optionsButton)
			{
				WindowManager2.GetInstance().OpenWindow("OptionsSmallMenu");
			}
			else if (target == upgradeButton || target == upgrade0Button || target == upgradeToUnlockButton)
			{
				// The click is tracked only if the settings define the Lite_ClickUpgrade item, but
				// the store page opens either way. The item's first string records which button
				// was pressed.
				RawplotItem rawItem = new RawplotItem();
				if (GameSettings.instance.definition.GetRawplotItem(ref rawItem, "Lite_ClickUpgrade"))
				{
					if (target == upgradeButton || target == upgrade0Button)
					{
						rawItem.stringParamOne = "MainMenu"; 
					}
					else if (target == upgradeToUnlockButton)
					{
						rawItem.stringParamOne = "MainMenu_Monkey";
					}
					Rawplot.Track(rawItem);
				}
				
				Application.OpenURL("market://details?id=com.renrorel.battlemonkeys");
			}
			else if (target == leftSelectButton)
			{
				// -1 and 1 step the cave camera one position back or forward.
				Cave.GetInstance().ChangeCamera(-1);
			}
			else if (target == rightSelectButton)
			{
				Cave.GetInstance().ChangeCamera(1);
			}
		}
	}
	
	private void GoToGame(AILevel aiLevel)
	{
		
		
		GameModeSettings.currentAILevel = aiLevel;
		GameModeSettings.mode = GameMode.LOCAL;
		SceneLoader.GetInstance().LoadScene("Game");
	}
	
	public delegate void ConfirmUnlock(int monkeyId, ItemCost cost);
	/// <summary>
	/// Shows both arrows, then hides the left one at selection 0 or the right one at selection 4,
	/// which makes 0 and 4 the ends of the range. Because of the else-if, at most one arrow is
	/// hidden.
	/// </summary>
	public void CheckValidArrows()
	{
		leftSelectButton.gameObject.SetActiveRecursively(true);
		rightSelectButton.gameObject.SetActiveRecursively(true);
		if (BMGameSettings.GetInstance().currentSelectedMonkey == 0)
		{
			leftSelectButton.gameObject.SetActiveRecursively(false);
		}
		else if (BMGameSettings.GetInstance().currentSelectedMonkey == 4)
		{
			rightSelectButton.gameObject.SetActiveRecursively(false);
		}
	}
	
	public void ShowMonkeyDetails()
	{
		MonkeyProfile monkeyProfile = BMGameSettings.GetInstance().GetCurrentMonkey();
		// The profile id indexes allMonkeySettings directly, and characterId is cast to MonkeyType
		// so its name can serve as the display name.
		BMonkeySettings monkeySettings = Jungle.GetInstance().allMonkeySettings[monkeyProfile.id];		
		MonkeyType type = (MonkeyType)monkeySettings.characterId;
		
		monkeyInfoPanel.gameObject.SetActiveRecursively(true);
		
		int currLevel = Jungle.GetInstance().GetXPLevel(monkeyProfile.xp);
		// Level n reads its threshold from xpLevels[n-1], so the level from GetXPLevel is used as
		// one-based here.
		int prevXPRequired = GameSettings.instance.definition.xpLevels[currLevel-1].xpRequired;

		int nextLevel = 0;
		float nextPerc = 0;
		// A next level exists only while currLevel is below xpLevels.Length-1. Progress is the
		// share of the gap between the two thresholds: with 100 and 300 and 200 xp, nextPerc is
		// 100/200 = 0.5.
		if(currLevel < GameSettings.instance.definition.xpLevels.Length-1)
		{
			nextLevel = currLevel+1;
			int nextXPRequired = GameSettings.instance.definition.xpLevels[nextLevel-1].xpRequired;
		
			nextPerc = ((monkeyProfile.xp-prevXPRequired)*1f) / ((nextXPRequired-prevXPRequired)*1f);
		}
		else
		{
			//max level reached
			nextLevel = -2;
			nextPerc = 0;
		}
		
		// The upgrade-to-unlock button shows only for a locked monkey.
		if (monkeyProfile.isUnlocked)
		{
			upgradeToUnlockButton.gameObject.SetActiveRecursively(false);			
		}
		else
		{
			upgradeToUnlockButton.gameObject.SetActiveRecursively(true);			
		}
		
		monkeyInfoPanel.UpdateInfo(monkeyProfile.isUnlocked, type.ToString(), currLevel, nextLevel, nextPerc);
	}
	
	public void HideMonkeyDetails()
	{
		monkeyInfoPanel.gameObject.SetActiveRecursively(false);
	}

	#region Open/Close Methods
	protected override IEnumerator ProcessOpen(Window2Params parameters)
	{
		// Opening ends only when AnimateIn reaches its end, where OnOpenComplete is called.
		yield return StartCoroutine(AnimateIn());
	}	
	
	protected IEnumerator AnimateIn()
	{
		iTween.MoveTo(mainPanel, iTween.Hash("x", mainPanelInX, "islocal", true, "time", 0.4f, "easetype", iTween.EaseType.easeOutQuad));
		// Waits one frame at a time until no tween is left on the panel, so the arrows and details
		// appear only after the slide has stopped.
		while (iTween.Count(mainPanel) > 0) { yield return null; }
		
		CheckValidArrows();
		ShowMonkeyDetails();
		OnOpenComplete();
		
		PlayerProfile.GetInstance().CheckQueuedSync();
	}
	
	protected override IEnumerator ProcessClose()
	{
		yield return StartCoroutine(AnimateOut());
	}	
	
	protected IEnumerator AnimateOut()
	{
		// Arrows and details are hidden before the panel slides out, the reverse of AnimateIn;
		// OnCloseComplete is signalled only once the panel has stopped.
		leftSelectButton.gameObject.SetActiveRecursively(false);
		rightSelectButton.gameObject.SetActiveRecursively(false);
		
		HideMonkeyDetails();
		
		iTween.MoveTo(mainPanel, iTween.Hash("x", mainPanelOutX, "islocal", true, "time", 0.4f, "easetype", iTween.EaseType.easeOutQuad));
		while (iTween.Count(mainPanel) > 0) { yield return null; }
		
		OnCloseComplete();
	}
	#endregion
}

/*
 * Runs the full main menu window, whose panel slides in and out along x. One input handler routes
 * button releases to the challenge window, an online game that needs energy, achievements, the
 * shop, options, customising, unlocking the selected monkey, an account overlay and two external
 * pages. Start parks the panel 37 units to the right and hides the arrows and monkey details.
 * AnimateIn updates the account icon and energy, slides the panel in, shows the arrows and
 * details, then offers any new character data for download. Enable and Disable pair every
 * subscription, and the energy, login and settings events they attach redraw the energy panels,
 * the account icon and the multiplayer button.
 */
using System.Collections;
using ZenroRa;
using UnityEngine;

public class MainMenu : Window2
{
	public GameObject mainPanel;
	
	public InputElement singlePlayerButton;

	public InputElement multiplayerButton;
	
	public GameObject multiplayerDisabled;
	public tk2dTextMesh multiplayerDisabledLabel;

	public InputElement achievementsButton;
	public InputElement shopButton;
	
	public InputElement leftSelectButton;
	public InputElement rightSelectButton;
	public InputElement customiseButton;

	public InputElement unlockButton;

	public InputElement optionsButton;
	
	public InputElement gamenetButton;

	public InputElement facebookButton;
	public InputElement twitterButton;
	
	public UICurrencyText unlockPriceCoins;
	public UICurrencyText unlockPriceGems;
	
	public MonkeyInfoPanel monkeyInfoPanel;
	
	public tk2dTextMesh comingSoon;
	
	public tk2dTextMesh energyAmount;
	public GameObject energyPanel;
	public GameObject infEnergyPanel;
	
	public GameObject loadingIcon1;
	public GameObject loadingIcon2;


	/// <summary>
	/// Panel x when shown, read in Start; the hidden x is 37 units further right.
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
		// Starts the panel at the hidden x so the first ProcessOpen slides it in; y and z are
		// kept.
		mainPanel.transform.localPosition = new Vector3(mainPanelOutX, mainPanel.transform.localPosition.y, mainPanel.transform.localPosition.z);
		
		
		leftSelectButton.gameObject.SetActiveRecursively(false);
		rightSelectButton.gameObject.SetActiveRecursively(false);
		
		custButInY = customiseButton.gameObject.transform.localPosition.y;
		// custButInY and custButOutY are set here but nothing reads them.
		custButOutY = custButInY - 10;
		
		// The customise, unlock and info elements start off; ShowMonkeyDetails turns the right
		// ones on at the end of AnimateIn.
		HideMonkeyDetails();
		
		comingSoon.gameObject.active = false;
		
		// Applies the current multiplayer setting once; later changes come through
		// gameSettingsUpdated.
		HandleSettingsUpdated();
		base.Start();
	}
	
	protected override void Enable()
	{
		// Every += here, including the energy, login and settings events, has a matching -= in
		// Disable, so a disabled menu receives no callbacks; the two lists must be changed
		// together.
		singlePlayerButton.inputAction += OnInputAction;

		multiplayerButton.inputAction += OnInputAction;
		
		achievementsButton.inputAction += OnInputAction;
		shopButton.inputAction += OnInputAction;
		
		optionsButton.inputAction += OnInputAction;

		leftSelectButton.inputAction += OnInputAction;
		rightSelectButton.inputAction += OnInputAction;
		customiseButton.inputAction += OnInputAction;
		
		unlockButton.inputAction += OnInputAction;
		
		gamenetButton.inputAction += OnInputAction;
		
		facebookButton.inputAction += OnInputAction;
		twitterButton.inputAction += OnInputAction;
		
		PlayerProfile.GetInstance().energy.onUpdateAmount += OnUpdateEnergy;
		DallenexClientAPI.OnUserLoginStateChange += OnUserLoginStateChange;
		
		AlertGroupDefinition alertGroup = new AlertGroupDefinition();
		if (GameSettings.instance.definition.GetAlert(ref alertGroup, "MainMenu"))
		{
			Alerts.TryTriggerAlert(alertGroup);
		}
		
		GameSettings.gameSettingsUpdated += HandleSettingsUpdated;
		
		// Asks for fresh settings when they are more than 300 seconds (60*5) old, each time the
		// window is enabled.
		if(GameSettings.instance.secondsSinceLastUpdate > 60*5){	
			GameSettings.instance.RefreshGameSettings();
		}
		
		TapjoyManager.GetInstance().TriggerInitial();
		
		// The daily bonus check runs on every enable, after the alert and settings steps above.
		DailyBonusManager.CheckForDailyBonus();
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
		
		achievementsButton.inputAction -= OnInputAction;
		shopButton.inputAction -= OnInputAction;
		
		optionsButton.inputAction -= OnInputAction;
		
		leftSelectButton.inputAction -= OnInputAction;
		rightSelectButton.inputAction -= OnInputAction;
		customiseButton.inputAction -= OnInputAction;
		
		unlockButton.inputAction -= OnInputAction;
		
		gamenetButton.inputAction -= OnInputAction;
		
		facebookButton.inputAction -= OnInputAction;
		twitterButton.inputAction -= OnInputAction;

		PlayerProfile.GetInstance().energy.onUpdateAmount -= OnUpdateEnergy;
		DallenexClientAPI.OnUserLoginStateChange -= OnUserLoginStateChange;
		GameSettings.gameSettingsUpdated -= HandleSettingsUpdated;
	}
	
	private void OnUpdateEnergy(int oldAmount, int newAmount, bool isInstant)
	{
		Debug.Log("OnUpdateEnergy() - newAmount:"+newAmount);
		// Amounts above 99999 count as unlimited, so the unlimited panel replaces the number and
		// no text is written. For example, 100000 shows the unlimited panel, while 99999 is
		// printed as a number.
		if(newAmount > 99999)
		{
			infEnergyPanel.SetActiveRecursively(true);
			energyPanel.SetActiveRecursively(false);
		}
		else
		{
			infEnergyPanel.SetActiveRecursively(false);
			energyPanel.SetActiveRecursively(true);
			
			energyAmount.text = newAmount.ToString();
			energyAmount.Commit();
		}
	}
	
	private void HandleSettingsUpdated()
	{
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
				// Besides swapping in the disabled notice, this branch also hides the
				// unlimited-energy panel.
				infEnergyPanel.SetActiveRecursively(false);
				multiplayerDisabledLabel.Commit();
			}
		}
	}
	
	private void Update()
	{
        // Escape on the main menu simply quits the app.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            GoBack();
        }
	}
	
	private void GoBack()
	{
		Application.Quit();
	}
	
	private void OnInputAction(InputElement target, InputElement.InputAction action, IInput input)
	{
		if(action == InputElement.InputAction.UP)
		{
			if (target == singlePlayerButton)
			{
				WindowManager2.GetInstance().OpenWindow("SinglePlayerChallengeMenu");
			}
			else if (target == multiplayerButton)
			{
				// Multiplayer needs at least one unit of energy. A logged-in player goes straight
				// to a server game; otherwise the multiplayer window opens. With no energy, the
				// not-enough-energy alert opens through the Alerts window manager.
				if(PlayerProfile.GetInstance().energy.GetAmount() > 0)
				{
					if(ZenroRa.DallenexClientAPI.instance.isLoggedIn)
					{
						GameModeSettings.mode = GameMode.SERVER;
						SceneLoader.GetInstance().LoadScene("Game");
					}
					else
						WindowManager2.GetInstance().OpenWindow("MultiplayerMenu");
				}
				else
				{
					WindowManager2.GetInstance("Alerts").OpenWindow("AlertNotEnoughEnergyMenu", new AlertNotEnoughEnergyMenuParams());
				}
			}
			else if (target == achievementsButton)
			{
				Cave.GetInstance().GoToAchievements();
			}
			else if (target == shopButton)
			{
				WindowManager2.GetInstance().GoToGemsMenu();
			}
			else if (target == optionsButton)
			{
				WindowManager2.GetInstance().OpenWindow("OptionsSmallMenu");
			}
			else if (target == leftSelectButton)
			{
				Cave.GetInstance().ChangeCamera(-1);
			}
			else if (target == rightSelectButton)
			{
				Cave.GetInstance().ChangeCamera(1);
			}
			else if (target == customiseButton)
			{
				WindowManager2.GetInstance().OpenWindow("CustomiseMenu", new CustomiseMenuParams());
			}
			else if (target == unlockButton)
			{
				// Builds the purchase prompt from the selected monkey's settings entry: the title
				// is UNLOCK, the upper-cased type name and a question mark, and both prices come
				// from the same entry. Choosing a currency calls UnlockMonkeyCoins or
				// UnlockMonkeyGems.
				BMonkeySettings monkeySettings = Jungle.GetInstance().allMonkeySettings[BMGameSettings.GetInstance().GetCurrentMonkey().id];
				WindowManager2.GetInstance("Alerts").OpenWindowOverlay("ChoosePurchaseMenu", 
					new ChoosePurchaseMenuParams()
					{ 
						text = "UNLOCK "+((MonkeyType)monkeySettings.characterId).ToString().ToUpper()+"?", 
						coinPrice = monkeySettings.coinCost, 
						gemPrice = monkeySettings.gemCost, 
						yesCoinsFunc = UnlockMonkeyCoins,
						yesGemsFunc = UnlockMonkeyGems
					});
			}
			else if (target == gamenetButton)
			{
				GamenetOverlay.Open();
			}
			else if (target == facebookButton)
			{
				Application.OpenURL("http://www.facebook.com/battlemonkeysgame");
			}
			else if (target == twitterButton)
			{
				Application.OpenURL("http://twitter.com/renrorel");
			}
		}
	}
	
	private void OnUserLoginStateChange(DallenexClientAPI.LoginChangeState change, User user)
	{
		// The account icon uses the enabled sprite only for LOGGED_IN and the disabled one for any
		// other change. Every change in either direction also redraws the monkey details and
		// resets the cave monkey's outfit.
		tk2dBaseSprite gamenetIcon = gamenetButton.GetComponent<tk2dBaseSprite>();
		
		if(change == DallenexClientAPI.LoginChangeState.LOGGED_IN)
			gamenetIcon.spriteId = gamenetIcon.GetSpriteIdByName("GamenetIcon");
		else
			gamenetIcon.spriteId = gamenetIcon.GetSpriteIdByName("GamenetIconBGDisabled");
	
		ShowMonkeyDetails();
		Cave.GetInstance().ResetToNormalOutfit();
	}
	
	// UNLOCK MONKEY WITH OPTIONS
	private void UnlockMonkeyCoins()
	{
		// The string is the label that tracking records as the unlock method.
		UnlockMonkey("coins");
	}
	
	private void UnlockMonkeyGems()
	{
		// Same path as UnlockMonkeyCoins, differing only in the tracking label.
		UnlockMonkey("gems");
	}
	
	/// <summary>
	/// ChoosePurchaseMenu has spent the price before it calls back here. The unlock runs in the cave
	/// first, then on the profile, and the details are redrawn before the selection is re-saved.
	/// </summary>
	private void UnlockMonkey(string unlockType)
	{
		Debug.Log("MainMenu.UnlockMonkey");
		MonkeyProfile curProfile = BMGameSettings.GetInstance().GetCurrentMonkey();
		Debug.Log("---curProfile.id:"+curProfile.id);
		Cave.GetInstance().UnlockMonkey(curProfile.id);
		curProfile.Unlock();
				
		ShowMonkeyDetails();
		
		// Re-saves the selection with the same id. Tracking then records the currency label and
		// the id as a string, only if Profile_UnlockMonkey is defined.
		BMGameSettings.GetInstance().UpdateCurrentSelectedMonkey(curProfile.id);
		RawplotItem rawItem = new RawplotItem();
		if (GameSettings.instance.definition.GetRawplotItem(ref rawItem, "Profile_UnlockMonkey"))
		{
			rawItem.stringParamOne = unlockType;
			rawItem.intParamOne = curProfile.id.ToString();
			Rawplot.Track(rawItem);
		}
	}
	
	public delegate void ConfirmUnlock(int monkeyId, ItemCost cost);
	/// <summary>
	/// Shows both arrows, then hides the left one at selection 0 or the right one at selection 4;
	/// because of the else-if, at most one is hidden.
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
		BMonkeySettings monkeySettings = Jungle.GetInstance().allMonkeySettings[monkeyProfile.id];		
		MonkeyType type = (MonkeyType)monkeySettings.characterId;
		
		// Exactly one of customise and unlock is active, chosen by the profile's unlocked flag.
		customiseButton.gameObject.SetActiveRecursively(monkeyProfile.isUnlocked);
		unlockButton.gameObject.SetActiveRecursively(!monkeyProfile.isUnlocked);
		
		comingSoon.gameObject.active = false;
		monkeyInfoPanel.gameObject.SetActiveRecursively(true);
		
		int currLevel = Jungle.GetInstance().GetXPLevel(monkeyProfile.xp);
		// Level n reads its threshold from xpLevels[n-1]. Progress is the fraction of the way to
		// the next threshold: at 250 xp between 200 and 400, nextPerc is 50/200 = 0.25. Levels at
		// or above xpLevels.Length-1 get no next threshold.
		int prevXPRequired = GameSettings.instance.definition.xpLevels[currLevel-1].xpRequired;
		
		int nextLevel = 0;
		float nextPerc = 0;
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
		
		monkeyInfoPanel.UpdateInfo(monkeyProfile.isUnlocked, type.ToString(), currLevel, nextLevel, nextPerc);
		
		// Prices are refreshed only for a locked monkey, the only case in which the unlock button
		// is active.
		if (!monkeyProfile.isUnlocked)
		{
			unlockPriceCoins.UpdateValue(monkeySettings.coinCost);
			unlockPriceGems.UpdateValue(monkeySettings.gemCost);
		}
	}
	
	public void HideMonkeyDetails()
	{
		// Used by Start and AnimateOut; unlike ShowMonkeyDetails, it turns both customise and
		// unlock off.
		customiseButton.gameObject.SetActiveRecursively(false);
		unlockButton.gameObject.SetActiveRecursively(false);
		
		monkeyInfoPanel.gameObject.SetActiveRecursively(false);
		comingSoon.gameObject.active = false;
	}

	#region Open/Close Methods
	protected override IEnumerator ProcessOpen(Window2Params parameters)
	{
		yield return StartCoroutine(AnimateIn());
	}	
	
	protected IEnumerator AnimateIn()
	{
		// The icon is set here only when logged out; the logged-in sprite is set in
		// OnUserLoginStateChange.
		if(!ZenroRa.DallenexClientAPI.instance.isLoggedIn)
		{
			tk2dBaseSprite gamenetIcon = gamenetButton.GetComponent<tk2dBaseSprite>();
			gamenetIcon.spriteId = gamenetIcon.GetSpriteIdByName("GamenetIconBGDisabled");
		}
		
		// Pushes the current energy into the panels before the slide, with 0 as the old amount and
		// true as instant.
		OnUpdateEnergy(0, PlayerProfile.GetInstance().energy.GetAmount(), true);
		
		iTween.MoveTo(mainPanel, iTween.Hash("x", mainPanelInX, "islocal", true, "time", 0.4f, "easetype", iTween.EaseType.easeOutQuad));
		// Waits one frame at a time until the panel's tween ends; the arrows and details come
		// after.
		while (iTween.Count(mainPanel) > 0) { yield return null; }
		
		CheckValidArrows();
		ShowMonkeyDetails();
		OnOpenComplete();
		
		// The download offer is checked only after OnOpenComplete, so its alert opens over a
		// finished menu.
		CheckForNewUpdates();
		
		PlayerProfile.GetInstance().CheckQueuedSync(); // will make sure all sync attempts get done!
	}
	
	public void CheckForNewUpdates()
	{
		if (Jungle.GetInstance().isNewCharacterDataAvailable)
		{
			// Yes opens the update window, and its finishedFunc shows the outfits-updated alert;
			// this code gives no handler for No.
			WindowManager2.GetInstance("Alerts").OpenWindowOverlay("AlertMenu", new AlertMenuParams(){text = "Download new monkey outfits?", buttonConfig = AlertMenuButtonConfig.YESNO, yesFunc = ConfirmDownloadUpdates});
		}
	}
	
	private void ConfirmDownloadUpdates()
	{
		Debug.Log("ConfirmDownloadUpdates()");
		WindowManager2.GetInstance("Alerts").OpenWindowOverlay("UpdateMenu",
		                                                       new UpdateMenuParams()
		{ 
			finishedFunc = FinishedDownloadUpdates
		});
	}
	
	private void FinishedDownloadUpdates()
	{
		WindowManager2.GetInstance("Alerts").OpenWindowOverlay("AlertMenu", new AlertMenuParams(){text = "Outfits updated!"});
	}
	
	protected override IEnumerator ProcessClose()
	{
		yield return StartCoroutine(AnimateOut());
	}	
	
	protected IEnumerator AnimateOut()
	{
		// Arrows and details are hidden first, and OnCloseComplete is called only after the panel
		// stops moving.
		leftSelectButton.gameObject.SetActiveRecursively(false);
		rightSelectButton.gameObject.SetActiveRecursively(false);
		
		HideMonkeyDetails();
		
		iTween.MoveTo(mainPanel, iTween.Hash("x", mainPanelOutX, "islocal", true, "time", 0.4f, "easetype", iTween.EaseType.easeOutQuad));
		while (iTween.Count(mainPanel) > 0) { yield return null; }
		
		OnCloseComplete();
	}
	#endregion
}

/*
 * Shows one CustomisableItem for purchase. ProcessOpen fills the title and description, sets up
 * the buy buttons or an achievement panel from the item's costs, slides the panel in, then
 * previews the outfit or animation on the current cave monkey. Pressing a buy button goes through
 * TryPurchase, which disables input and opens a confirm or not-enough-currency alert on the Alerts
 * manager. The alert's callbacks, CancelPurchase or ConfirmPurchase, re-enable input.
 * ConfirmPurchase tracks the purchase, adds the item to PlayerProfile, spends the currency, saves
 * and syncs, then hides the buy controls. The isPurchased flag it sets decides how GoBack returns
 * to the customise menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class PurchaseItemMenuParams : Window2Params {
    public CustomisableItem item;
}

public class PurchaseItemMenu : Window2 {
    public InputElement backButton;
    /// <summary>
    /// buyButton serves single-cost items. buyButton1 and buyButton2 show the two prices when an
    /// item has two costs.
    /// </summary>
    public BuyButton buyButton;
    public BuyButton buyButton1;
    public BuyButton buyButton2;
    public InputElement getGemsButton;
    public UICurrencyText achPanel;
    public tk2dTextMesh achTitle;
    public GameObject mainPanel;
	public GameObject loadingIcon1;
	public GameObject loadingIcon2;

    public tk2dTextMesh titleLabel;
    public MultilineText infoLabel;
    public tk2dTextMesh purchasedLabel;

	float mainPanelInX;
	float mainPanelOutX;

    /// <summary>
    /// Set in ProcessOpen from the params and read by every later step, so the purchase and back
    /// paths assume the window has been opened first.
    /// </summary>
    private CustomisableItem targetItem;
    /// <summary>
    /// Set true by ConfirmPurchase. GoBack reads it to skip the monkey reaction and the refresh
    /// flag.
    /// </summary>
    private bool isPurchased;
    /// <summary>
    /// Follows Enable and Disable, so Escape is ignored while a purchase alert has taken input
    /// away.
    /// </summary>
    private bool isInputOn;
    private List<ItemCost> costs = new List<ItemCost>();
	
	// Use this for initialisation
	protected override void Start () {
		
		mainPanelInX = mainPanel.transform.localPosition.x;
		mainPanelOutX = mainPanelInX + 37;
		
		mainPanel.transform.localPosition = new Vector3( mainPanelOutX, mainPanel.transform.localPosition.y, mainPanel.transform.localPosition.z );
		// Loading icons and the purchased label start hidden. They are shown only around the 0.1 s
		// outfit swap and after a confirmed purchase.
		loadingIcon1.SetActiveRecursively( false );
	    loadingIcon2.SetActiveRecursively( false );
        purchasedLabel.gameObject.active = false;
		
		base.Start();
	}

    /// <summary>
    /// Stores the cost on the button and marks it a valid purchase only if the matching wallet can
    /// spend cost.val. It then shows the button and hides the other currency's label. For example,
    /// a 500-coin cost with 300 coins gives isValidPurchase false, but the button is still shown,
    /// so pressing it leads to the not-enough-coins alert. For cost types other than COINS and
    /// GEMS, only but.cost is set.
    /// </summary>
    private void ApplyPrice(BuyButton but, ItemCost cost) {
        but.cost = cost;
        switch(cost.type) {
        case ItemCostType.COINS:
            but.isValidPurchase = PlayerProfile.GetInstance().coins.CanSpend(cost.val);
            but.gameObject.SetActiveRecursively(true);
            but.coinsLabel.UpdateValue(cost.val);
            but.gemsLabel.gameObject.SetActiveRecursively(false);
            break;
        case ItemCostType.GEMS:
            but.isValidPurchase = PlayerProfile.GetInstance().gems.CanSpend(cost.val);
            but.gameObject.SetActiveRecursively(true);
            but.gemsLabel.UpdateValue(cost.val);
            but.coinsLabel.gameObject.SetActiveRecursively(false);
            break;
        }
    }
	
	protected override void Enable() {
        Debug.Log("PurchaseItemMenu.Enable()");
		backButton.inputAction += OnInputAction;
        buyButton.inputElement.inputAction += OnInputAction;
        buyButton1.inputElement.inputAction += OnInputAction;
        buyButton2.inputElement.inputAction += OnInputAction;
        getGemsButton.inputAction += OnInputAction;
        // Cleared again in Disable, which TryPurchase calls, so Escape can't close the menu behind
        // an open alert.
        isInputOn = true;
	}
	
	
	protected override void Disable() {
		backButton.inputAction -= OnInputAction;
        buyButton.inputElement.inputAction -= OnInputAction;
        buyButton1.inputElement.inputAction -= OnInputAction;
        buyButton2.inputElement.inputAction -= OnInputAction;
        getGemsButton.inputAction -= OnInputAction;
        isInputOn = false;
	}
	
	void Update() {
		if ( isInputOn && Input.GetKeyDown(KeyCode.Escape ) ) {
			GoBack();
		}
	}
	
	private void GoBack() {
        // close without animations if we purchased
        if(!isPurchased) {
            BMonkey monkeyScript = Cave.GetInstance().GetCurrentMonkey();
            // Puts the monkey back into idle animations before the window returns, with 4 passed
            // as both arguments.
            monkeyScript.animManager.StartIdleAnims(4, 4);

            // throw up a boastful anim
            int rnd = Random.Range(0, 10);
            rnd = 0;
            switch(rnd) {
            case 0:
                Cave.GetInstance().GetCurrentMonkey().face.QueueExpression(EyeType.ANGRY_THIN, MouthType.WRY);
                break;
            case 9:
                monkeyScript.face.ChangeExpression(EyeType.SCRUNCH, MouthType.WIDE);
                monkeyScript.animManager.postAnimExpression = new MonkeyFaceExpression(EyeType.ANGRY_THIN, MouthType.FEAR);
                monkeyScript.animManager.isReturnToIdle = true;
                monkeyScript.animManager.PlayAnim("BerserkerCave");
                break;
            }
			// Uses an exact type check, so isRefresh is true only when the item's runtime type is
			// OutfitItem itself. A subclass would give false.
			WindowManager2.GetInstance().OpenPrevious(new CustomiseMenuParams() { isRefresh = targetItem.GetType() == typeof(OutfitItem) });
        } else {
			// After a purchase, default CustomiseMenuParams are passed with no refresh flag set.
			WindowManager2.GetInstance().OpenPrevious(new CustomiseMenuParams());
        }
    }

	void OnInputAction(InputElement target, InputElement.InputAction action, IInput input) {
		if (action == InputElement.InputAction.UP) {
			if (target == backButton) {
				GoBack();
			} else if (target == getGemsButton) {
                // Leaves for the gems menu directly, without the monkey reaction that GoBack
                // plays.
                WindowManager2.GetInstance().GoToGemsMenu();
            } else if (target == buyButton.inputElement){
                TryPurchase(buyButton);
			} else if (target == buyButton1.inputElement){
                TryPurchase(buyButton1);
			} else if (target == buyButton2.inputElement){
                TryPurchase(buyButton2);
			}
		}
	}

    private void TryPurchase(BuyButton but) {
        // Input is cut before any alert opens. It comes back only when an alert calls
        // CancelPurchase or ConfirmPurchase, both of which call Enable, and each alert below is
        // given one of them.
        Disable();
        if(but.isValidPurchase) {
            // The confirm text wraps the title as shown. A title of HAT gives "BUY HAT FOR". The
            // chosen button's cost is passed on, so ConfirmPurchase spends the currency of that
            // button.
            WindowManager2.GetInstance("Alerts")
                .OpenWindow("ConfirmPurchaseMenu", 
                            new ConfirmPurchaseMenuParams() {
                                item    = targetItem,
                                text    = "BUY " + titleLabel.text + " FOR",
                                cost    = but.cost,
                                yesFunc = ConfirmPurchase,
                                noFunc  = CancelPurchase
            });
        } else {
            // An unaffordable cost picks its alert by currency. The gems alert also receives the
            // item's gem price as purchaseAmount.
            if(but.cost.type == ItemCostType.COINS) {
                WindowManager2.GetInstance("Alerts")
                    .OpenWindow("AlertNotEnoughCoinsMenu",
                                new AlertNotEnoughCoinsMenuParams() {
                                    okFunc = CancelPurchase
						      	});
            } else if(but.cost.type == ItemCostType.GEMS) {
                WindowManager2.GetInstance("Alerts")
                    .OpenWindow("AlertNotEnoughGemsMenu",
                                new AlertNotEnoughGemsMenuParams() {
                                    noFunc = CancelPurchase,
							        purchaseAmount = but.cost.val
						        });
            }
        }
    }

    private void CancelPurchase() {
        Enable();
    }

	/// <summary>
	/// Runs as the confirm alert's yes callback, with the cost that was shown. It re-enables input,
	/// then updates the profile, then the UI, then the monkey. The order keeps the saved profile
	/// ahead of the server sync and the visual changes.
	/// </summary>
	private void ConfirmPurchase (ItemCost cost) {
		Enable();
		
		// COLLECT RAW PLOT VARS
		RawplotItem rawPlotItem = new RawplotItem();
		// Fills rawPlotItem by ref and returns whether the Profile_PurchaseItem entry was found.
		// On false nothing is tracked, but the purchase still goes ahead.
		bool isSuccess = GameSettings.instance.definition.GetRawplotItem( ref rawPlotItem, "Profile_PurchaseItem" );
        if(isSuccess) {
			rawPlotItem.stringParamOne = targetItem.name;
			rawPlotItem.intParamOne = targetItem.id.ToString();
			rawPlotItem.stringParamTwo = targetItem.GetType().ToString();
			Rawplot.Track( rawPlotItem );
        }

        // Set before the profile changes, so from here on GoBack treats the window as purchased.
        isPurchased = true;

        // ADD TO USER PROFILE
        var newItems = new List<CustomisableItem>();
		newItems.Add(targetItem);
        PlayerProfile profile = PlayerProfile.GetInstance();
        // The item is added as a one-element list, and its isLocked flag is cleared on the same
        // object.
        profile.AddAvailableCustomisableItems(newItems);
        targetItem.isLocked = false;
        // Spends only the currency of the confirmed cost. Other cost types spend nothing.
        switch(cost.type) {
        case ItemCostType.COINS:
            profile.coins.SpendAmount(cost.val);
            break;
        case ItemCostType.GEMS:
            profile.gems.SpendAmount(cost.val);
            break;
        }
		// Writes PlayerPrefs to disk after the unlock and the spend, before the profile Sync call.
		PlayerPrefs.Save();
		
		// SYNC PLAYER PROFILE TO SERVER
        // This gets called for custom clothing and animation purchases
		PlayerProfile.GetInstance().Sync();

        // hide the buy button etc
        purchasedLabel.gameObject.active = true;
        // All three buy buttons and the achievement panel are hidden, whichever one was used,
        // leaving only the purchased label.
        buyButton.gameObject.SetActiveRecursively(false);
        buyButton1.gameObject.SetActiveRecursively(false);
        buyButton2.gameObject.SetActiveRecursively(false);
        achPanel.gameObject.SetActiveRecursively(false);
        achTitle.gameObject.active = false;


        // let the monkey celebrate
        BMonkey monkeyScript = Cave.GetInstance().GetCurrentMonkey();
        monkeyScript.animManager.postAnimExpression = new MonkeyFaceExpression(EyeType.ANGRY_THIN, MouthType.SMILE);
        monkeyScript.DoSmallCelebrate(1);
        
        // Outfits are applied in a coroutine after a 0.1 s wait with loading icons. Animation
        // items update the current monkey's celebration by item id straight away.
        if(targetItem.GetType() == typeof(OutfitItem)) {
            StartCoroutine(ConfirmPurchaseOutfit());
        }else if(targetItem.GetType() == typeof(AnimationItem)) {
            // update the first victory anim on the BMonkey
            BMGameSettings.GetInstance().GetCurrentMonkey().UpdateCelebration(targetItem.id);
        }
		
	}
    /// <summary>
    /// Shows both loading icons, clears the current monkey's preview outfit, applies the bought
    /// OutfitItem through Cave.ChangeOutfit, hides the icons and refreshes the cave item lists.
    /// </summary>
    private IEnumerator ConfirmPurchaseOutfit()
    {
        loadingIcon1.SetActiveRecursively(true);
        loadingIcon2.SetActiveRecursively(true);
		
        // Yields 0.1 s so the loading icons are shown before ChangeOutfit runs. Everything after
        // this runs in one frame.
        yield return new WaitForSeconds(0.1f);

        Cave.GetInstance().GetCurrentMonkey().previewOutfit.Clear(true);
        Cave.GetInstance().ChangeOutfit((targetItem as OutfitItem), false, true);
        loadingIcon1.SetActiveRecursively(false);
        loadingIcon2.SetActiveRecursively(false);

        Cave.GetInstance().UpdateItemLists();
    }
    /// <summary>
    /// Casts parameters to PurchaseItemMenuParams, so any other type throws. It fills the labels,
    /// sets up the price controls by cost count, slides in and calls OnOpenComplete. Only then does
    /// it run the outfit preview or add the victory animation, so those reactions happen after the
    /// window has reported it is open.
    /// </summary>
    protected override System.Collections.IEnumerator ProcessOpen(Window2Params parameters) {
        Debug.Log("PurchaseItemMenu.ProcessOpen - parameters:"+parameters);
		var param = (PurchaseItemMenuParams)parameters;

        this.targetItem = param.item;

        // populate labels
        titleLabel.text = targetItem.name.ToUpper();
        titleLabel.Commit();
        // Both texts are upper-cased before display, and each label is committed right after its
        // text changes.
        infoLabel.UpdateText( targetItem.description.ToUpper() );
        infoLabel.Commit();

        // turn off achievement label
        achPanel.gameObject.SetActiveRecursively(false);
        achTitle.gameObject.active = false;
        
        // clump the costs together in a list
        costs.AddRange(targetItem.costs);

        // apply prices to the buttons
        if(targetItem.costs.Length == 2) {
            // With two costs, the single buyButton is hidden and each price goes on its own
            // button. For example, costs [COINS 500, GEMS 5] put 500 coins on buyButton1 and 5
            // gems on buyButton2. With one cost, buyButton is used, or for an ACHIEVEMENT cost the
            // achievement panel. With any other count, no button is changed here.
            buyButton.gameObject.SetActiveRecursively(false);
            ApplyPrice(buyButton1, targetItem.costs[0]);
            ApplyPrice(buyButton2, targetItem.costs[1]);
        } else if(targetItem.costs.Length == 1) {
            buyButton1.gameObject.SetActiveRecursively(false);
            buyButton2.gameObject.SetActiveRecursively(false);
            switch(targetItem.costs[0].type) {
            case ItemCostType.ACHIEVEMENT:
                buyButton.gameObject.SetActiveRecursively(false);
                achPanel.gameObject.SetActiveRecursively(true);
                achTitle.gameObject.active = true;
                achTitle.text = "UNLOCK ACHIEVEMENT";
                achTitle.Commit();
                // For an ACHIEVEMENT cost, val is used as an index into achievements, and that
                // achievement's name is shown upper-cased.
                achPanel.UpdateValue(PlayerProfile.GetInstance().achievementManager.achievements[targetItem.costs[0].val].name.ToUpper());
                break;
            case ItemCostType.COINS:
            case ItemCostType.GEMS:
                ApplyPrice(buyButton, targetItem.costs[0]);
                break;
            }
        }
		
		yield return StartCoroutine( AnimateIn() );
		
        // Called here rather than in AnimateIn, so the preview below runs after the window has
        // reported it is open.
        OnOpenComplete();

        // kind of a hack to try to load the preview wearable item.
        // ideally, we'd want to be able to specify realtime previews on the storefront.

        if(targetItem.GetType() == typeof(OutfitItem)) {
            // Set when any addon attaches to BodyPart.HEAD. It chooses which of the two reaction
            // sets below plays.
            bool isHeadItem = false;
            Wardrobe wardrobe = Jungle.GetInstance().wardrobe;			
            List<WearableItem> outfitItems = new List<WearableItem>();
            // Clothing ids and addon ids are both resolved through the wardrobe into one list,
            // which is previewed as a whole.
            var len1 = (targetItem as OutfitItem).clothingItems.Length;
            for(int i = 0 ; i < len1 ; ++i) {
                outfitItems.Add(wardrobe.GetWearableItemById((targetItem as OutfitItem).clothingItems[i]));
            }
            var len2 = (targetItem as OutfitItem).addonItems.Length;
            for(int i = 0 ; i < len2 ; ++i) {
                AddonItem addon = wardrobe.GetWearableItemById((targetItem as OutfitItem).addonItems[i]) as AddonItem;
                outfitItems.Add(addon);
                if(addon.parentNode == BodyPart.HEAD)
                    isHeadItem = true;
            }

            loadingIcon1.SetActiveRecursively(true);
			loadingIcon2.SetActiveRecursively(true);
            yield return new WaitForSeconds(0.1f);

            // Previews the whole list on the current monkey. The loading icons stay visible for
            // the 0.1 s before the call and are hidden right after.
            Cave.GetInstance().ChangeOutfit(outfitItems, true, true);
			loadingIcon1.SetActiveRecursively(false);	
			loadingIcon2.SetActiveRecursively(false);

            BMonkey curMonkey = Cave.GetInstance()
                                    .GetCurrentMonkey();
            if(isHeadItem) {
                // Random.Range with ints excludes the maximum, so rnd is 0 to 4 and the chuckle
                // branch runs about one time in five.
                int rnd = Random.Range(0, 5);
                if(rnd == 0) {
                    curMonkey.animManager.StartIdleAnims(8, 8);
                    curMonkey.face.ChangeExpression(EyeType.LOOK_UP, MouthType.OH);
                    // The 1.2 s wait lets the look-up expression show before the chuckle replaces
                    // it.
                    yield return new WaitForSeconds(1.2f);
                    curMonkey.animManager.postAnimExpression = new MonkeyFaceExpression(EyeType.DEFAULT_DIM, MouthType.SMILE);
                    curMonkey.DoChuckle();
                }else{
                    curMonkey.animManager.StartIdleAnims(3, 3);
                    curMonkey.face.ChangeExpression(EyeType.LOOK_UP, MouthType.OH);
                    yield return new WaitForSeconds(1);
                    curMonkey.face.ChangeExpression(EyeType.DEFAULT, MouthType.GRIN);
                }
            } else {
                int rnd = Random.Range(0, 5);
                if(rnd == 0) {
                    curMonkey.animManager.StartIdleAnims(4, 4);
                    // Sets the LookDown clip's speed to 1.2 before the LookDown coroutine runs.
                    // That coroutine is awaited, so the chuckle follows it.
                    curMonkey.animManager.animation["LookDown"].speed = 1.2f;
                    curMonkey.face.ChangeExpression(EyeType.LOOK_DOWN, MouthType.OH);
                    yield return StartCoroutine(curMonkey.LookDown());
                    curMonkey.animManager.postAnimExpression = new MonkeyFaceExpression(EyeType.DEFAULT_DIM, MouthType.SMILE);
                    curMonkey.DoChuckle();	
                }else{
                    curMonkey.animManager.StartIdleAnims(3, 3);
                    curMonkey.face.ChangeExpression(EyeType.LOOK_UP, MouthType.OH);
                    yield return new WaitForSeconds(1);
                    curMonkey.face.ChangeExpression(EyeType.DEFAULT, MouthType.LAUGH);
                }
            }
        }
        else if(targetItem.GetType() == typeof(AnimationItem)) {
            BMonkey curMonkey = Cave.GetInstance().GetCurrentMonkey();
            // The clip name is the monkey name, then "@", then the item's animName, looked up for
            // this monkey type.
            AnimationClip animClip = Jungle.GetInstance().wardrobe.GetAnimationByName((int)curMonkey.monkeyType, curMonkey.monkeyName + "@" + (targetItem as AnimationItem).animName);
            // Adds the looked-up clip to the current monkey's victory animations for its type.
            curMonkey.animManager.AddVictoryAnim((int) curMonkey.monkeyType, animClip, true);
        }
	}
	
	
	/// <summary>
	/// Unlike AnimateIn in the other menus, this one does not call OnOpenComplete. ProcessOpen does
	/// that after it returns.
	/// </summary>
	protected IEnumerator AnimateIn() {
        Debug.Log("PurchaseItemMenu.AnimateIn() START");
		iTween.MoveTo( mainPanel, iTween.Hash(
            "x", mainPanelInX, "islocal", true,
            "time", 0.4f,
            "easetype", iTween.EaseType.easeOutQuad
        ));
		
		while ( iTween.Count(mainPanel) > 0 )
			yield return null;
		
        Debug.Log("PurchaseItemMenu.AnimateIn() END");
	}
	
	protected override IEnumerator ProcessClose() {
        Debug.Log("PurchaseItemMenu.OnClose");
        yield return StartCoroutine( AnimateOut() );
    }

	protected IEnumerator AnimateOut() {
		
		// The back button is deactivated before the slide, so it can't trigger GoBack again during
		// the close.
		backButton.gameObject.SetActiveRecursively( false );
	
		iTween.MoveTo( mainPanel, iTween.Hash(
            "x", mainPanelOutX, "islocal", true,
            "time", 0.4f,
            "easetype", iTween.EaseType.easeOutQuad
        ));
		
		while ( iTween.Count(mainPanel) > 0 )
			yield return null;
		
		OnCloseComplete();
	}
	
}

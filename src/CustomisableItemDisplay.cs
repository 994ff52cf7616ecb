/*
 * Drives one row of the customisation list for a single item. InitDisplay picks the locked or
 * unlocked title, shows a price widget for each cost and a countdown or status label, then
 * destroys every widget left hidden. Presses, drags and releases from the row's input element go
 * to the parent menu first. The row highlights while pressed, and a release the menu doesn't
 * cancel runs Select, which logs a tracking event and then either opens the purchase window or
 * applies the animation or outfit.
 */
using System;                                                                                                                          using System.Collections;
using UnityEngine;

public class CustomisableItemDisplay : MonoBehaviour
{
	public InputElement inputButton;
	public tk2dTextMesh titleMain;
	public tk2dTextMesh titleLocked;
	public GameObject padlock;
	public tk2dTextMesh coinPrice;
	public GameObject coinIcon;
	public tk2dTextMesh coinPrice2;
	public GameObject coinIcon2;
	public GameObject coinSep2;
	public tk2dTextMesh gemPrice;
	public GameObject gemIcon;
	public tk2dTextMesh achPrice;
	public GameObject achIcon;
	public GameObject selected;
	public GameObject sep;
	public tk2dTextMesh expiryLabel;

	CustomisableItem item;
	CustomiseMenu parent;
	bool isLast;
	
	/// <summary>
	/// Cleared only for coming-soon items. While false, the row neither highlights nor reaches
	/// Select, though the parent menu still gets every input.
	/// </summary>
	bool isClickEnabled = true;
	// Use this for initialization
	public void InitDisplay(CustomiseMenu parent, CustomisableItem item, bool isLast)
	{
		this.item = item;
		this.parent = parent;
		this.isLast = isLast;
		
		// Each branch destroys the widgets only the other state uses: locked rows lose the plain
		// title, and unlocked rows lose the locked title, padlock and expiry label.
		if (item.isLocked) {
			titleLocked.text = item.name.ToUpper ();
			titleLocked.Commit ();
			
			Destroy (titleMain.gameObject);
		} else {
			titleMain.text = item.name.ToUpper ();
			titleMain.Commit ();
			
			Destroy (titleLocked.gameObject);
			Destroy (padlock);
			Destroy (expiryLabel.gameObject);
		}
		// Unity defers Destroy to the end of the frame, so objects destroyed just above can still
		// be switched off here. Everything starts hidden, and only what the locked branch switches
		// back on survives DestroyPrices at the end.
		HidePrices ();
		Debug.Log ("---name:" + item.name + ", isLocked:" + item.isLocked + ", exp:" + item.expiration);
		if (item.isLocked) {
			
			// The first pass only notes whether a gem cost exists and keeps its value as text (the
			// last one, if there are several), because the coin layout in the second pass depends
			// on it.
			int n = item.costs.Length;
			bool foundGems = false;
			string gemString = string.Empty;
			for (int i = 0; i < n; i++) {
				switch (item.costs [i].type) {
				case ItemCostType.COINS:
					break;
				case ItemCostType.GEMS:
					foundGems = true;
					gemString = item.costs [i].val.ToString ();
					break;
				}
			}
			
			// A positive expiration is read as Unix seconds in UTC. The values -1 and -2 are
			// status codes handled further down.
			if (item.expiration > 0) {
				expiryLabel.gameObject.active = true;
				
				DateTime nowStamp = DateTime.UtcNow;
				
				DateTimeOffset d = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(item.expiration);
				

				var span = d - nowStamp;
				
				// Only the largest unit is shown, and minutes are rounded up: 1 day 5 hours gives
				// "1 DAY LEFT!", 2 h 30 min gives "2 HOURS LEFT!", and 40 seconds gives "1 MIN
				// LEFT!".
				if (d > nowStamp) {
					if (span.Days > 0) {
						expiryLabel.text = span.Days + " DAY" + (span.Days == 1 ? string.Empty : "S") + " LEFT!";
						
					} else if (span.Hours > 0) {
						expiryLabel.text = span.Hours + " HOUR" + (span.Hours == 1 ? string.Empty : "S") + " LEFT!";
						
					} else if (span.Minutes >= 0) {
						expiryLabel.text = (span.Minutes + 1) + " MIN" + (span.Minutes + 1 == 1 ? string.Empty : "S") + " LEFT!";
					}
				} else {
					HidePrices ();
					expiryLabel.text = "ITEM EXPIRED!";
				}
				expiryLabel.Commit ();
			}
			
			
			
			// When a gem price is also shown, the coins go in the second coin slot, which has its
			// own separator.
			for (int i = 0; i < n; i++) {
				
				switch (item.costs [i].type) {
				case ItemCostType.COINS:
					if (foundGems) {
						coinIcon2.active = true;
						coinPrice2.gameObject.active = true;
						coinSep2.active = true;
						coinPrice2.text = string.Format ("{0:n0}", item.costs [i].val);
						coinPrice2.Commit ();
						
						
						Vector3 iconPos = coinIcon2.transform.localPosition;
						Vector3 pricePos = coinPrice2.transform.localPosition;
						Vector3 sepPos = coinSep2.transform.localPosition;
						
						// This shifts the second coin group left by 2.1 plus 1.1 per character of
						// the gem value, so a 250-gem price moves it 2.1 + 3 × 1.1 = 5.4 units.
						iconPos.x -= 2.1f + ((gemString.Length * 1.1f));
						pricePos.x -= 2.1f + ((gemString.Length * 1.1f));
						sepPos.x -= 2.1f + ((gemString.Length * 1.1f));
						
						coinIcon2.transform.localPosition = iconPos;
						coinPrice2.transform.localPosition = pricePos;
						coinSep2.transform.localPosition = sepPos;
					} else {
						coinIcon.active = true;
						coinPrice.gameObject.active = true;
						coinPrice.text = string.Format ("{0:n0}", item.costs [i].val);
						coinPrice.Commit ();
					}
					break;
				case ItemCostType.GEMS:
					gemIcon.active = true;
					gemPrice.gameObject.active = true;
					gemPrice.text = string.Format ("{0:n0}", item.costs [i].val);
					gemPrice.Commit ();
					break;
				case ItemCostType.ACHIEVEMENT:
					achIcon.active = true;
					achPrice.gameObject.active = true;
					// The cost value is used as an index into the profile's achievements, and the
					// row shows that achievement's name.
					achPrice.text = PlayerProfile.GetInstance ().achievementManager.achievements [item.costs [i].val].name.ToUpper();
					achPrice.Commit ();
					break;
				}
			}
			
			// A value of -1 hides all prices and disables clicks. A value of -2 only adds a label
			// and keeps the prices.
			if (item.expiration == -1) {
				HidePrices ();
				expiryLabel.gameObject.active = true;
				expiryLabel.text = "COMING SOON!";
				expiryLabel.Commit ();
				isClickEnabled = false;
			} else if (item.expiration == -2) {
				expiryLabel.gameObject.active = true;
				expiryLabel.text = "NEW!";
				expiryLabel.Commit ();
			}
		}
		// This must run last, because it destroys every widget that is still inactive.
		DestroyPrices ();
	}
	
	private void HidePrices ()
	{
		coinIcon2.active = false;
		coinPrice2.gameObject.active = false;
		coinSep2.active = false;
		coinIcon.active = false;
		coinPrice.gameObject.active = false;
		gemIcon.active = false;
		gemPrice.gameObject.active = false;
		achIcon.active = false;
		achPrice.gameObject.active = false;
		expiryLabel.gameObject.active = false;
	}
	
	private void DestroyPrices ()
	{
		if (!coinIcon2.active) {
			Destroy (coinIcon2);
		}
		if (!coinPrice2.gameObject.active) {
			Destroy (coinPrice2.gameObject);
		}
		if (!coinSep2.active) {
			Destroy (coinSep2);
		}
		
		if (!coinIcon.active) {
			Destroy (coinIcon);
		}
		if (!coinPrice.gameObject.active) {
			Destroy (coinPrice.gameObject);
		}
		if (!gemIcon.active) {
			Destroy (gemIcon);
		}
		if (!gemPrice.gameObject.active) {
			Destroy (gemPrice.gameObject);
		}
		if (!achIcon.active) {
			Destroy (achIcon);
		}
		if (!achPrice.gameObject.active) {
			Destroy (achPrice.gameObject);
		}
		if (!expiryLabel.gameObject.active) {
			Destroy (expiryLabel.gameObject);
		}
	}
	
	
	void Start ()
	{
		Refresh ();


	}
	void OnEnable ()
	{
		inputButton.inputAction += OnInputAction;
	}
	public void OnDisable ()
	{
		inputButton.inputAction -= OnInputAction;
	}
	public void Refresh ()
	{
		selected.active = false;
		if (isLast) {
			sep.SetActiveRecursively (false);

		}
	}
	void OnInputAction (InputElement target, InputElement.InputAction action, IInput input)
	{
		if (action == InputElement.InputAction.UP) {
			
			// The menu decides first. A true result cancels the selection, but the highlight is
			// still cleared.
			bool cancelBubble = this.parent.OnItemUp (action, input);
			
			if (isClickEnabled) {
				selected.active = false;
				if (!cancelBubble) {
					Select ();
				}
			}
		} else if (action == InputElement.InputAction.DOWN) {
			
			this.parent.OnItemDown (action, input);
			if (isClickEnabled) {
				selected.active = true;
			}
			
		} else if (action == InputElement.InputAction.MOVE) {
			
			this.parent.OnItemMove (action, input);
			
			// Once the menu reports the touch has moved, the highlight is dropped, so a drag to
			// scroll does not look like a press.
			if (parent.hasMoved) {
				
				if (selected.active) {
					selected.active = false;
				}
			}
		}
	}
	
	void Select ()
	{
		
		RawplotItem trackingEvent = new RawplotItem();
		
		// Locked items open the purchase window unless they are coming-soon. Tracking is sent only
		// when the settings lookup returns true.
		if (item.isLocked) {
			if (item.expiration != -1) {
				
				if (GameSettingsDefinitionTrackingExtension.GetRawplotItem(GameSettings.instance.definition, ref trackingEvent, "Customise_SelectLockedItem")) {
						
					trackingEvent.stringParamOne = item.name;
					trackingEvent.intParamOne = item.id.ToString();
					trackingEvent.stringParamTwo = item.GetType().ToString ();
				
					Rawplot.Track(trackingEvent);
				}
				WindowManager2.GetInstance().OpenWindow("PurchaseItemMenu", new PurchaseItemMenuParams{ item = item });
			}
		} else {
			
			if (GameSettingsDefinitionTrackingExtension.GetRawplotItem(GameSettings.instance.definition, ref trackingEvent, "Customise_SelectItem")) {
					
				trackingEvent.stringParamOne = item.name;
				trackingEvent.intParamOne = item.id.ToString();
				trackingEvent.stringParamTwo = item.GetType().ToString();
				
				Rawplot.Track(trackingEvent);
			}
			
			// The exact runtime type is compared, so a subclass matches neither branch. The outfit
			// coroutine runs on this row, so it stops if the row is disabled or destroyed.
			if (item.GetType () == typeof(AnimationItem)) {
				Debug.Log ("***item(" + item.id + ").name:" + item.name);
				parent.UpdateAnimationItem (item as AnimationItem);
				
			} else if (item.GetType () == typeof(OutfitItem)) {
				StartCoroutine (parent.ChangeOutfit (item as OutfitItem));
			}
		}
	}
}

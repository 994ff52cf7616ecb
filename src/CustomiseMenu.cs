/*
 * Builds a character customisation window with two tabs, clothing and animations, each showing a
 * vertically scrollable list of item displays. Start builds both lists with DrawItems, and
 * OnUpdateComplete rebuilds them after a download. UpdateMode then picks which container, scroll
 * limit and scroll bar are live. Touch drags, the scroll thumb and momentum all feed FixedUpdate,
 * which moves the current container through the UpdateScrollPos overloads and keeps the thumb in
 * step with UpdateScrollBar. Arrow buttons step one clothing slot at a time through Cave
 * coroutines behind loading icons. Opening and closing slide the main panel in and out with
 * iTween.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class CustomiseMenu : Window2 {
	/// <summary>
	/// Left/right arrows for each outfit slot; OnInputAction routes each one to ChangeClothing with
	/// the matching step direction.
	/// </summary>
	public InputElement headLeftButton;
	public InputElement headRightButton;
	public InputElement torsoLeftButton;
	public InputElement torsoRightButton;
	public InputElement legsLeftButton;
	public InputElement legsRightButton;
	public InputElement feetLeftButton;
	public InputElement feetRightButton;
	public InputElement extraLeftButton;
	public InputElement extraRightButton;
	public InputElement getGemsButton;
	public InputElement backButton;
	public InputElement downloadNowButton;
	public GameObject loadingIcon1;
	public GameObject loadingIcon2;
	public GameObject mainPanel;
	public tk2dTextMesh addonLabel;

	/// <summary>
	/// On-screen panel x, read in Start; the off-screen x is 37 units to its right, and the open
	/// and close tweens move between the two.
	/// </summary>
	private float mainPanelInX;
	private float mainPanelOutX;
	public TabButton clothingTabButton;
	public TabButton animationsTabButton;
	public GameObject tabStateClothing;
	public GameObject tabStateAnimations;
	public GameObject customisableItemDisp;
	public GameObject scrollBG;
	public Transform worldScrollMin;
	public Transform worldScrollMax;
	public InputElement scrollThumb;
	public ScaleInterface scaleInterface;
	public GameObject listLoadingIcon;

	/// <summary>
	/// Tab now shown; UpdateAddonLabel and the extra arrows in ChangeClothing read it.
	/// </summary>
	private CustomisationMode mode;
	/// <summary>
	/// Container being scrolled, either itemContainer1 (clothing) or itemContainer2 (animations),
	/// or null when that tab drew no items; curMaxScrollY is the upper y limit that goes with it.
	/// </summary>
	private GameObject curItemContainer;
	private GameObject itemContainer1;
	private GameObject itemContainer2;
	private float curMaxScrollY;
	private float maxScrollY1;
	private float maxScrollY2;

	/// <summary>
	/// Set on press and cleared once a drag passes 1 world unit or the press ends. isDragging tells
	/// FixedUpdate to follow the finger, and hasMoved records whether the press became a drag.
	/// </summary>
	private bool isCheckForDrag;
	public bool isDragging;
	public bool hasMoved;

	private Vector2 startDragPos;
	private Vector3 startObjPos;
	private Vector2 targetDragPos;

	/// <summary>
	/// Displays from both tabs together, so Refresh and OnDisable reach every item whichever tab is
	/// shown.
	/// </summary>
	private List<CustomisableItemDisplay> itemDispList = new List<CustomisableItemDisplay>();
	/// <summary>
	/// Top-of-list position for each container; its y, 4.94, replaces the 32 in minScrollY whenever
	/// a list is drawn or a tab is shown.
	/// </summary>
	private Vector3 itemContainerInitPos = new Vector3(-13.7f, 4.94f, -0.5f);
	private float minScrollY = 32f;

	private bool isClothingScrollOn;
	private bool isAnimationsScrollOn;

	/// <summary>
	/// True while the scroll thumb is held: FixedUpdate then maps thumbScrollPer straight to a list
	/// position, and UpdateScrollBar leaves the thumb where the finger put it.
	/// </summary>
	private bool isDraggingThumb;
	private float scrollThumbMinY;
	private float scrollThumbMaxY;
	private float thumbScrollPer;
	
	private float targetObjPosY;
	private float scrollDiffY;
	private float startDragOffsetY;
	
	/// <summary>
	/// Per-step movement kept from the last drag step; afterVel keeps the list coasting on it after
	/// release until it decays.
	/// </summary>
	private float curVelY;
	private bool afterVel;

	/// <summary>
	/// Every arrow starts hidden; ToggleCustomiseArrows shows them only once the window has opened
	/// and the slot has more than one item.
	/// </summary>
	protected override void Awake () {
		headLeftButton.gameObject.SetActiveRecursively(false);
		headRightButton.gameObject.SetActiveRecursively(false);
		torsoLeftButton.gameObject.SetActiveRecursively(false);
		torsoRightButton.gameObject.SetActiveRecursively(false);
		legsLeftButton.gameObject.SetActiveRecursively(false);
		legsRightButton.gameObject.SetActiveRecursively(false);
		feetLeftButton.gameObject.SetActiveRecursively(false);
		feetRightButton.gameObject.SetActiveRecursively(false);
		extraLeftButton.gameObject.SetActiveRecursively(false);
		extraRightButton.gameObject.SetActiveRecursively(false);

		base.Awake();
	}

	protected override void Start () {
		mainPanelInX = mainPanel.transform.localPosition.x;
		// Parks the panel off screen at once, so AnimateIn has somewhere to slide it in from.
		mainPanelOutX = mainPanelInX + 37f;
		mainPanel.transform.localPosition = new Vector3(mainPanelOutX, mainPanel.transform.localPosition.y, mainPanel.transform.localPosition.z);

		// Hidden before DrawItems runs, because DrawItems turns it back on for a tab whose item
		// list is empty.
		downloadNowButton.gameObject.SetActiveRecursively(false);
		loadingIcon1.SetActiveRecursively(false);
		loadingIcon2.SetActiveRecursively(false);

		scrollBG.active = false;
		scrollThumb.gameObject.active = false;
		scrollThumbMinY = 6.29f;
		// The thumb travels 22 units down from 6.29 to -15.71; UpdateScrollBar maps list progress
		// 0..1 onto this range.
		scrollThumbMaxY = scrollThumbMinY - 22f;

		//check if user has items
		DrawItems(CustomisationMode.CLOTHING);
		DrawItems(CustomisationMode.ANIMATIONS);
		
		//setup tabs
		clothingTabButton.OnSelected();
		animationsTabButton.OnDeselected();
		tabStateClothing.active = true;
		tabStateAnimations.active = false;

		base.Start();
	}

	protected override void Enable () {
		// Every button goes to the one handler, which tells them apart by the target reference.
		// Disable removes each of these subscriptions again.
		headLeftButton.inputAction += OnInputAction;
		headRightButton.inputAction += OnInputAction;
		torsoLeftButton.inputAction += OnInputAction;
		torsoRightButton.inputAction += OnInputAction;
		legsLeftButton.inputAction += OnInputAction;
		legsRightButton.inputAction += OnInputAction;
		feetLeftButton.inputAction += OnInputAction;
		feetRightButton.inputAction += OnInputAction;
		extraLeftButton.inputAction += OnInputAction;
		extraRightButton.inputAction += OnInputAction;
		getGemsButton.inputAction += OnInputAction;
		backButton.inputAction += OnInputAction;
		downloadNowButton.inputAction += OnInputAction;
		clothingTabButton.inputElement.inputAction += OnInputAction;
		animationsTabButton.inputElement.inputAction += OnInputAction;
		scrollThumb.inputAction += OnInputAction;

		listLoadingIcon.active = false;
		// Each time the window is enabled it opens on the clothing tab. UpdateMode does nothing
		// while no item displays exist.
		UpdateMode(CustomisationMode.CLOTHING);
	}

	protected override void Disable () {
		headLeftButton.inputAction -= OnInputAction;
		headRightButton.inputAction -= OnInputAction;
		torsoLeftButton.inputAction -= OnInputAction;
		torsoRightButton.inputAction -= OnInputAction;
		legsLeftButton.inputAction -= OnInputAction;
		legsRightButton.inputAction -= OnInputAction;
		feetLeftButton.inputAction -= OnInputAction;
		feetRightButton.inputAction -= OnInputAction;
		extraLeftButton.inputAction -= OnInputAction;
		extraRightButton.inputAction -= OnInputAction;
		getGemsButton.inputAction -= OnInputAction;
		backButton.inputAction -= OnInputAction;
		downloadNowButton.inputAction -= OnInputAction;
		clothingTabButton.inputElement.inputAction -= OnInputAction;
		animationsTabButton.inputElement.inputAction -= OnInputAction;

		// Lets each item display drop its own hooks while the window is disabled.
		for(int a = 0; a < itemDispList.Count; a++) {
			itemDispList[a].OnDisable();
		}
		scrollThumb.inputAction -= OnInputAction;
	}

	/// <summary>
	/// Runs when the update window finishes. It throws away both lists and every display reference
	/// and redraws from the wardrobe. The download button is hidden first so that DrawItems shows
	/// it again only if a tab is still empty.
	/// </summary>
	private void OnUpdateComplete () {
		downloadNowButton.gameObject.SetActiveRecursively(false);

		//reset resources
		if (itemContainer1 != null) Destroy(itemContainer1);
		if (itemContainer2 != null) Destroy(itemContainer2);
		itemDispList.Clear();
		DrawItems(CustomisationMode.CLOTHING);
		DrawItems(CustomisationMode.ANIMATIONS);
		UpdateMode(CustomisationMode.CLOTHING);
	}

	private void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			this.GoBack();
		}
	}

	private void GoBack () {
		// Saves the profile before leaving, so changes made here persist when the previous window
		// opens.
		PlayerProfile.GetInstance().Sync();
		WindowManager2.GetInstance().OpenPrevious();
	}

	/// <summary>
	/// Buttons act on release (UP). The scroll thumb is the only target that also handles DOWN and
	/// MOVE, and they drive the thumb-drag state.
	/// </summary>
	private void OnInputAction (InputElement target, InputElement.InputAction action, IInput input) {
		if (action == InputElement.InputAction.UP) {
			if (target == backButton) {
				this.GoBack();
			}
			else if(target == downloadNowButton){
				// Opens the update overlay only when some network is reachable; otherwise an alert
				// is shown and nothing is downloaded.
				if(Application.internetReachability != NetworkReachability.NotReachable)
					WindowManager2.GetInstance("Alerts").OpenWindowOverlay("UpdateMenu", new UpdateMenuParams() { finishedFunc = OnUpdateComplete });
				else
					WindowManager2.GetInstance("Alerts").OpenWindow("AlertMenu", new AlertMenuParams() { text = "Couldn't find any intertubes!" });
			}
			else if (target == headLeftButton) {
				StartCoroutine(ChangeClothing(headLeftButton));
			}
			else if (target == headRightButton) {
				StartCoroutine(ChangeClothing(headRightButton));
			}
			else if (target == torsoLeftButton) {
				StartCoroutine(ChangeClothing(torsoLeftButton));
			}
			else if (target == torsoRightButton) {
				StartCoroutine(ChangeClothing(torsoRightButton));
			}
			else if (target == legsLeftButton) {
				StartCoroutine(ChangeClothing(legsLeftButton));
			}
			else if (target == legsRightButton) {
				StartCoroutine(ChangeClothing(legsRightButton));
			}
			else if (target == feetLeftButton) {
				StartCoroutine(ChangeClothing(feetLeftButton));
			}
			else if (target == feetRightButton) {
				StartCoroutine(ChangeClothing(feetRightButton));
			}
			else if (target == extraLeftButton) {
				StartCoroutine(ChangeClothing(extraLeftButton));
			}
			else if (target == extraRightButton) {
				StartCoroutine(ChangeClothing(extraRightButton));
			}
			else if (target == clothingTabButton.inputElement) {
				this.UpdateMode(CustomisationMode.CLOTHING);
			}
			else if (target == animationsTabButton.inputElement) {
				this.UpdateMode(CustomisationMode.ANIMATIONS);
			}
			else if(target == getGemsButton){
				WindowManager2.GetInstance().GoToGemsMenu();
			}
			else if (target == scrollThumb) {
				// Release ends the thumb drag; OnItemUp then clears isDragging so FixedUpdate
				// moves on to bounds easing and momentum.
				isDraggingThumb = false;
				OnItemUp(action, input);
			}
		}
		
		else if (action == InputElement.InputAction.DOWN) {
			if (target == scrollThumb) {
				isDraggingThumb = true;
				OnItemDown(action, input);
			}
		}
		
		else if (action == InputElement.InputAction.MOVE) {
			if (target == scrollThumb) {
				OnScrollThumbMove(action, input);
			}
		}
	}

	/// <summary>
	/// Ends any drag and returns whether the press moved past the 1-unit threshold, which lets a
	/// caller tell a tap from a scroll.
	/// </summary>
	public bool OnItemUp (InputElement.InputAction action, IInput input) {
		isCheckForDrag = false;
		isDragging = false;
		return hasMoved;
	}

	/// <summary>
	/// Records where the press started in world space and the container's y at that moment, so
	/// later moves are measured as offsets from them. curItemContainer must not be null here.
	/// </summary>
	public void OnItemDown (InputElement.InputAction action, IInput input) {
		isCheckForDrag = true;
		hasMoved = false;

		Vector2 touchPos = input.GetPosition();
		startDragPos = scaleInterface.cam.ScreenToWorldPoint(new Vector3(touchPos.x, touchPos.y, 0f));
		startDragOffsetY = curItemContainer.transform.localPosition.y;
		scrollDiffY = 0f;
	}

	/// <summary>
	/// A move of more than 1 world unit either way marks the press as a drag (hasMoved). isDragging
	/// is set on the first move either way, and scrollDiffY keeps following the finger.
	/// </summary>
	public void OnItemMove (InputElement.InputAction action, IInput input) {
		Vector2 touchPos = input.GetPosition();
		Vector3 worldPos = scaleInterface.cam.ScreenToWorldPoint(new Vector3(touchPos.x, touchPos.y, 0f));

		if (isCheckForDrag) {
			scrollDiffY = worldPos.y - startDragPos.y;

			if (scrollDiffY > 1f || scrollDiffY < -1f) {
				hasMoved = true;
				isCheckForDrag = false;
			}
			isDragging = true;
		}
		scrollDiffY = worldPos.y - startDragPos.y;
	}

	/// <summary>
	/// Puts the thumb at the finger's world y, clamped between the two scroll markers. It stores
	/// the thumb's fraction of the way from worldScrollMin to worldScrollMax, which FixedUpdate
	/// turns into a list position.
	/// </summary>
	public void OnScrollThumbMove (InputElement.InputAction action, IInput input) {
		isDragging = true;
		Vector2 touchPos = input.GetPosition();
		float change = input.GetPosition().y - startDragPos.y;
		targetDragPos = input.GetPosition();
		targetDragPos.y = startDragPos.y - change;
		Vector3 worldPos = scrollThumb.gameObject.transform.position;
		worldPos.y = scaleInterface.cam.ScreenToWorldPoint(new Vector3(touchPos.x, touchPos.y, 0f)).y;
		// The Clamp lower bound is worldScrollMax, so the max marker is the lower one; a thumb
		// dragged down gives a fraction near 1 and moves the list toward curMaxScrollY.
		worldPos.y = Mathf.Clamp(worldPos.y, worldScrollMax.position.y, worldScrollMin.position.y);
		thumbScrollPer = (worldPos.y - worldScrollMin.position.y) / (worldScrollMax.position.y - worldScrollMin.position.y);
		scrollThumb.gameObject.transform.position = worldPos;
	}

	/// <summary>
	/// Runs at a fixed rate, in three cases. A thumb drag sets the position from the fraction. A
	/// finger drag follows the finger and records velocity. With nothing held, the list eases back
	/// inside its limits or coasts on that velocity.
	/// </summary>
	private void FixedUpdate () {
		if (isDragging) {
			if (isDraggingThumb) {
				UpdateScrollPos(thumbScrollPer);
			} else {
				float prevPosY = targetObjPosY;
				targetObjPosY = startDragOffsetY + scrollDiffY;
				// Velocity is previous minus new position, so coasting later subtracts it to keep
				// moving the same way; e.g. going from 10 to 11 gives -1, and the next step
				// targets y + 1.
				curVelY = prevPosY - targetObjPosY;
				afterVel = true;
				UpdateScrollPos(targetObjPosY, 1f, false);
			}
		} else if (curItemContainer != null) {
			//check if need to slowly reposition the list
			if (curItemContainer.transform.localPosition.y < minScrollY) {
				// Closes one seventh of the gap per step; a list 7 units past its limit moves 1
				// unit back on the next step. This check runs before coasting, so easing wins over
				// leftover velocity.
				UpdatePostScroll(minScrollY, 7f);
			} else if (curItemContainer.transform.localPosition.y > curMaxScrollY) {
				UpdatePostScroll(curMaxScrollY, 7f);
			} else if (afterVel) {
				targetObjPosY = curItemContainer.transform.localPosition.y - curVelY;
				UpdateScrollPos(targetObjPosY, 1f, false);
				
				// Decays 20% per step; a velocity of 1 falls below 0.03 after 16 steps (0.8^16 ≈
				// 0.028), then coasting stops.
				curVelY *= .8f;
				if (curVelY < 0.03 && curVelY > -0.03) {
					curVelY = 0f;
					afterVel = false;
				}
			}
		}
	}

	/// <summary>
	/// Maps a 0..1 fraction linearly onto the scroll range; e.g. with limits 4.94 and 18.44, a
	/// fraction of 0.5 gives y = 11.69.
	/// </summary>
	private void UpdateScrollPos (float per) {
		Vector3 localPos = curItemContainer.transform.localPosition;
		localPos.y = minScrollY + (curMaxScrollY - minScrollY) * per;
		curItemContainer.transform.localPosition = localPos;

		UpdateScrollBar(localPos);
	}

	/// <summary>
	/// Moves the container toward targetPosY by 1/factor of the gap. Past a limit it either stops
	/// hard (thumb drag or isStopAtBounds) or allows a stretch equal to the square root of the
	/// overshoot. With minScrollY 4.94 and a next y of 0.94, the overshoot is 4 and the list sits
	/// at 2.94.
	/// </summary>
	private void UpdateScrollPos (float targetPosY, float factor, bool isStopAtBounds = true) {
		Vector3 localPos = curItemContainer.transform.localPosition;
		float change = (targetPosY - localPos.y)/factor;
		float nextPosY = localPos.y + change;
		if (nextPosY < minScrollY) {
			if (isDraggingThumb || isStopAtBounds) {
				localPos.y = minScrollY;
			} else {
				float diff = minScrollY - nextPosY;
				float offset = Mathf.Sqrt(diff);
				localPos.y = minScrollY - offset;
			}
		} else if (nextPosY > curMaxScrollY) {
			if (isDraggingThumb || isStopAtBounds) {
				localPos.y = curMaxScrollY;
			} else {
				float diff = nextPosY - curMaxScrollY;
				float offset = Mathf.Sqrt(diff);
				localPos.y = curMaxScrollY + offset;
			}
		} else {
			// Inside the limits it goes straight to targetPosY, not to nextPosY, so a factor other
			// than 1 changes only how overshoot is measured.
			localPos.y = targetPosY;
		}
		curItemContainer.transform.localPosition = localPos;

		UpdateScrollBar(localPos);
	}

	/// <summary>
	/// Eases without clamping or moving the scroll bar; FixedUpdate calls it each step until the
	/// container is back inside its limits.
	/// </summary>
	private void UpdatePostScroll (float targetPosY, float factor) {
		Vector3 localPos = curItemContainer.transform.localPosition;
		float change = (targetPosY - localPos.y)/factor;
		localPos.y += change;
		curItemContainer.transform.localPosition = localPos;
	}

	/// <summary>
	/// Scrolls by a fixed amount with a hard clamp to the limits; a positive change lowers y.
	/// </summary>
	private void UpdateScrollWheel (float change) {
		Vector3 localPos = curItemContainer.transform.localPosition;
		localPos.y -= change;
		if (localPos.y < minScrollY) {
			localPos.y = minScrollY;
		} else if (localPos.y > curMaxScrollY) {
			localPos.y = curMaxScrollY;
		}
		curItemContainer.transform.localPosition = localPos;

		UpdateScrollBar(localPos);
	}

	private void UpdateScrollBar (Vector3 pos) {
		if (!isDraggingThumb && scrollThumb.gameObject.active) {
			// Fraction of the way from minScrollY to curMaxScrollY, clamped to 0..1 so a stretched
			// list never pushes the thumb off its track.
			float per = (pos.y - minScrollY)/(curMaxScrollY - minScrollY);
			per = Mathf.Clamp(per, 0f, 1f);
			Vector3 thumbPos = scrollThumb.gameObject.transform.localPosition;
			thumbPos.y = scrollThumbMinY + (scrollThumbMaxY - scrollThumbMinY) * per;
			scrollThumb.gameObject.transform.localPosition = thumbPos;
		}
	}

	/// <summary>
	/// The clothing tab shows the current addon's name. The animations tab shows the name of the
	/// saved celebration, and only for an id above 0 that the wardrobe resolves. Every other case
	/// clears the label.
	/// </summary>
	private void UpdateAddonLabel () {
		if (mode == CustomisationMode.CLOTHING) {
			AddonItem addonItem = BMGameSettings.GetInstance().GetCurrentMonkey().outfit.GetAddon();
			if (addonItem != null) {
				addonLabel.text = addonItem.name.ToUpper();
			} else {
				addonLabel.text = string.Empty;
			}
		} else if (mode == CustomisationMode.ANIMATIONS) {
			int celebId = BMGameSettings.GetInstance().GetCurrentMonkey().celebration;
			if (celebId > 0) {
				AnimationItem animItem = Jungle.GetInstance().wardrobe.GetAnimationItemById(celebId);
				if (animItem != null) {
					addonLabel.text = animItem.name.ToUpper();
				} else {
					addonLabel.text = string.Empty;
				}
			} else {
				addonLabel.text = string.Empty;
			}
		}
		// The text mesh needs Commit before the new text is drawn.
		addonLabel.Commit();
	}

	private void ShowCustomiseArrows () {
		ToggleCustomiseArrows(true, true);
	}

	private void HideCustomiseArrows (bool isAll) {
		ToggleCustomiseArrows(false, isAll);
	}

	/// <summary>
	/// Each slot's arrows appear only when asked to and when that slot has more than one item,
	/// since one item leaves nothing to step to. With isAll false, the extra arrows keep whatever
	/// state they had.
	/// </summary>
	private void ToggleCustomiseArrows (bool vis, bool isAll) {
		Cave cave = Cave.GetInstance();
		bool showableVis;

		showableVis = vis;
		if (cave.headItems.Count <= 1) {
			showableVis = false;
		}
		headLeftButton.gameObject.SetActiveRecursively(showableVis);
		headRightButton.gameObject.SetActiveRecursively(showableVis);
		
		showableVis = vis;
		if (cave.torsoItems.Count <= 1) {
			showableVis = false;
		}
		torsoLeftButton.gameObject.SetActiveRecursively(showableVis);
		torsoRightButton.gameObject.SetActiveRecursively(showableVis);
		
		
		showableVis = vis;
		if (cave.legsItems.Count <= 1) {
			showableVis = false;
		}
		legsLeftButton.gameObject.SetActiveRecursively(showableVis);
		legsRightButton.gameObject.SetActiveRecursively(showableVis);
		
		
		showableVis = vis;
		if (cave.feetItems.Count <= 1) {
			showableVis = false;
		}
		feetLeftButton.gameObject.SetActiveRecursively(showableVis);
		feetRightButton.gameObject.SetActiveRecursively(showableVis);

		if (isAll) {
			showableVis = vis;
			if (cave.addonItems.Count <= 1) {
				showableVis = false;
			}
			extraLeftButton.gameObject.SetActiveRecursively(showableVis);
			extraRightButton.gameObject.SetActiveRecursively(showableVis);
		}
	}

	/// <summary>
	/// The 0.1 s wait lets the loading icons show on screen before the outfit change runs; the
	/// icons are hidden again afterwards and the label is refreshed.
	/// </summary>
	public IEnumerator ChangeOutfit (OutfitItem outfit) {
		loadingIcon1.SetActiveRecursively(true);
		loadingIcon2.SetActiveRecursively(true);

		yield return new WaitForSeconds(0.1f);
		
		Cave.GetInstance().ChangeOutfit(outfit, false, true);
		
		loadingIcon1.SetActiveRecursively(false);
		loadingIcon2.SetActiveRecursively(false);

		UpdateAddonLabel();
	}

	/// <summary>
	/// Same loading-icon wrap as ChangeOutfit. Left arrows step the slot by -1 and right arrows by
	/// +1. The extra arrows change the addon only on the clothing tab but refresh the label on
	/// either tab.
	/// </summary>
	private IEnumerator ChangeClothing (InputElement target) {
		loadingIcon1.SetActiveRecursively(true);
		loadingIcon2.SetActiveRecursively(true);

		yield return new WaitForSeconds(0.1f);

		//left hand
		if (target == headLeftButton) {
			Cave.GetInstance().ChangeHead(-1);
		}
		else if (target == torsoLeftButton) {
			Cave.GetInstance().ChangeTorso(-1);
		}
		else if (target == legsLeftButton) {
			Cave.GetInstance().ChangeLegs(-1);
		}
		else if (target == feetLeftButton) {
			Cave.GetInstance().ChangeFeet(-1);
		}
		else if (target == extraLeftButton) {
			if (mode == CustomisationMode.CLOTHING) {
				Cave.GetInstance().ChangeAddon(-1);
			}
			UpdateAddonLabel();
		}
		else
		

		//right hand
		if(target == headRightButton){
			Cave.GetInstance().ChangeHead(1);
		}
		else if(target == torsoRightButton){
			Cave.GetInstance().ChangeTorso(1);
		}
		else if(target == legsRightButton){
			Cave.GetInstance().ChangeLegs(1);
		}
		else if(target == feetRightButton){
			Cave.GetInstance().ChangeFeet(1);
		}
		else if(target == extraRightButton){
			if (mode == CustomisationMode.CLOTHING) {
				Cave.GetInstance().ChangeAddon(1);
			}
			UpdateAddonLabel();
		}

		loadingIcon1.SetActiveRecursively(false);
		loadingIcon2.SetActiveRecursively(false);
	}

	/// <summary>
	/// Switches tabs only when at least one item display exists. It points the scroll state at that
	/// tab's container and limit, shows one container, and refreshes every display in both tabs.
	/// Arrows show on clothing and are all hidden on animations.
	/// </summary>
	private void UpdateMode (CustomisationMode newMode) {
		mode = newMode;
		int numItems = itemDispList.Count;
		if (numItems > 0) {
			switch (mode) {
			case CustomisationMode.CLOTHING:
				curItemContainer = itemContainer1;
				curMaxScrollY = maxScrollY1;
				clothingTabButton.OnSelected();
				animationsTabButton.OnDeselected();
				tabStateClothing.active = true;
				tabStateAnimations.active = false;
				if (itemContainer1 != null) itemContainer1.SetActiveRecursively(true);
				if (itemContainer2 != null) itemContainer2.SetActiveRecursively(false);
				for(int a = 0; a < numItems; a++) {
					itemDispList[a].Refresh();
				}
				scrollBG.active = isClothingScrollOn;
				scrollThumb.gameObject.active = isClothingScrollOn;
				this.ShowCustomiseArrows();
				break;
			case CustomisationMode.ANIMATIONS:
				curItemContainer = itemContainer2;
				curMaxScrollY = maxScrollY2;
				clothingTabButton.OnDeselected();
				animationsTabButton.OnSelected();
				tabStateClothing.active = false;
				tabStateAnimations.active = true;
				if (itemContainer1 != null) itemContainer1.SetActiveRecursively(false);
				if (itemContainer2 != null) itemContainer2.SetActiveRecursively(true);
				for(int a = 0; a < numItems; a++) {
					itemDispList[a].Refresh();
				}
				scrollBG.active = isAnimationsScrollOn;
				scrollThumb.gameObject.active = isAnimationsScrollOn;
				this.HideCustomiseArrows(true);
				break;
			}
			this.UpdateAddonLabel();
			
			// Each tab switch resets the list to its top; a tab with no items has no list.
			if (curItemContainer != null) {
				curItemContainer.transform.localPosition = itemContainerInitPos;
				// Keeps the lower limit equal to the reset top position, 4.94.
				minScrollY = curItemContainer.transform.localPosition.y;
			}
		}
	}

	/// <summary>
	/// Builds one tab's list from the wardrobe items for the current monkey's character. Items go
	/// 7.8 units apart downward inside a new container under the main panel. A tab with no items
	/// gets no container and shows the download button.
	/// </summary>
	private void DrawItems (CustomisationMode drawMode) {
		List<CustomisableItem> itemList = new List<CustomisableItem>();
		// Character type comes from the current monkey's settings entry, looked up by its id.
		MonkeyType monkeyI = (MonkeyType)Jungle.GetInstance().allMonkeySettings[BMGameSettings.GetInstance().GetCurrentMonkey().id].characterId;
		switch (drawMode) {
		case CustomisationMode.CLOTHING:
			itemList = Jungle.GetInstance().wardrobe.GetOutfits(monkeyI);
			break;
		case CustomisationMode.ANIMATIONS:
			itemList = Jungle.GetInstance().wardrobe.GetAnimations(monkeyI);
			break;
		}
		
		int numItems = itemList.Count;
		if (numItems > 0) {
			GameObject itemContainer = new GameObject("CustomisableItems_" + drawMode);
			itemContainer.transform.parent = mainPanel.transform;
			
			itemContainer.transform.localPosition = itemContainerInitPos;
			// Both tabs set this same field; with either list drawn it equals
			// itemContainerInitPos.y.
			minScrollY = itemContainer.transform.localPosition.y;
			
			//asign to tab
			switch (drawMode) {
			case CustomisationMode.CLOTHING:
				itemContainer1 = itemContainer;
				break;
			case CustomisationMode.ANIMATIONS:
				itemContainer2 = itemContainer;
				break;
			}
			
			float initSpacingY = 7.8f;
			float xNum = 0f;
			float curMaxScrollY = 0f;

			bool isScrollOn = false;
			if (numItems > 3) {
				// Scroll range is total list height minus 25.5; e.g. 5 items give 7.8 × 5 − 25.5 =
				// 13.5. With 3 or fewer items the range stays 0, so the upper limit equals the
				// lower.
				curMaxScrollY = initSpacingY * numItems - 25.5f;
				isScrollOn = true;
				isScrollOn = false;
			}

			if (!isScrollOn) {
				// With the scroll bar off, items sit 0.6 units further right.
				xNum = .6f;
			}

			float curOffSetY = 0f;
			for (int a = 0; a < numItems; a++) {
				GameObject itemObj = Instantiate(customisableItemDisp) as GameObject;
				itemObj.transform.parent = itemContainer.transform;
				itemObj.transform.localPosition = new Vector3(xNum, curOffSetY, 0f);
				CustomisableItemDisplay itemDisp = itemObj.GetComponent<CustomisableItemDisplay>();
				itemDispList.Add(itemDisp);

				// The last argument flags the final item in the list.
				itemDisp.InitDisplay(this, itemList[a], a == numItems - 1);
				curOffSetY -= initSpacingY;
			}

			switch (drawMode) {
			case CustomisationMode.CLOTHING:
				// Upper scroll limit is the lower limit plus the range, e.g. 4.94 + 13.5 = 18.44.
				maxScrollY1 = minScrollY + curMaxScrollY;
				isClothingScrollOn = isScrollOn;
				break;
			case CustomisationMode.ANIMATIONS:
				itemContainer2 = itemContainer;
				maxScrollY2 = minScrollY + curMaxScrollY;
				isAnimationsScrollOn = isScrollOn;
				break;
			}
		
			// Built hidden; UpdateMode activates whichever tab is chosen.
			itemContainer.SetActiveRecursively(false);
		} else {
			downloadNowButton.gameObject.SetActiveRecursively(true);
		}
	}

	/// <summary>
	/// Saves the chosen celebration on the current monkey and refreshes the label. It then loads
	/// the clip named "&lt;monkeyName&gt;@&lt;animName&gt;" for that monkey type and adds it to the
	/// character's victory animations.
	/// </summary>
	public void UpdateAnimationItem (AnimationItem item) {
		BMGameSettings.GetInstance().GetCurrentMonkey().UpdateCelebration(item.id);
		this.UpdateAddonLabel();

		//update player char
		BMonkey mon = Cave.GetInstance().GetCurrentMonkey();
		
		AnimationClip anim = Jungle.GetInstance().wardrobe.GetAnimationByName((int)mon.monkeyType, mon.monkeyName + "@" + item.animName);
		mon.animManager.AddVictoryAnim((int)mon.monkeyType, anim, true);
	}

	//TWEENING
	protected override IEnumerator ProcessOpen (Window2Params parameters) {
		// When asked to refresh, resets the character to its normal outfit behind the loading
		// icons before sliding in.
		CustomiseMenuParams param = parameters as CustomiseMenuParams;
		if (param.isRefresh) {
			loadingIcon1.SetActiveRecursively(true);
			loadingIcon2.SetActiveRecursively(true);

			yield return new WaitForSeconds(0.1f);

			Cave.GetInstance().ResetToNormalOutfit();

			loadingIcon1.SetActiveRecursively(false);
			loadingIcon2.SetActiveRecursively(false);
		}

		yield return StartCoroutine(AnimateIn());
	}

	/// <summary>
	/// Slides the panel to its on-screen x over 0.4 s and waits until no tween is left on it. Only
	/// then does it show arrows, fill the label and report the open as complete.
	/// </summary>
	protected IEnumerator AnimateIn () {
		iTween.MoveTo(mainPanel, iTween.Hash("x", mainPanelInX, "islocal", true, "time", 0.4f, "easetype", iTween.EaseType.easeOutQuad));
		while (iTween.Count(mainPanel) > 0) {
			yield return null;
		}

		this.ShowCustomiseArrows();
		this.UpdateAddonLabel();
		this.OnOpenComplete();
	}

	protected override IEnumerator ProcessClose () {
		yield return StartCoroutine(AnimateOut());
	}
	
	/// <summary>
	/// Hides the back button and every arrow before sliding off screen, then reports the close only
	/// once the tween has finished.
	/// </summary>
	protected IEnumerator AnimateOut () {
		backButton.gameObject.SetActiveRecursively(false);
		this.HideCustomiseArrows(true);
		iTween.MoveTo(mainPanel, iTween.Hash("x", mainPanelOutX, "islocal", true, "time", 0.4f, "easetype", iTween.EaseType.easeOutQuad));
		while (iTween.Count(mainPanel) > 0) {
			yield return null;
		}
		OnCloseComplete();
	}
	
}

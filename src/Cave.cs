/*
 * Drives the monkey selection scene. On start it puts the camera at the selected monkey's
 * viewpoint, dresses each monkey from its profile and shows cages for locked ones. It can play a
 * one-time path intro before opening the start window. Swipes on the main menu and arrow calls
 * move between monkeys through ChangeCamera, which fades the light, tweens the camera and rebuilds
 * the per-slot item lists via UpdateItemLists. The Change methods cycle an index into those lists
 * and apply the item to the current monkey, while a separate achievements view moves the camera
 * along a path driven by a 0–100 scroll position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Which part of the scene the camera shows; swipe handling runs only in MONKEYS.
/// </summary>
public enum CaveView
{
	MONKEYS,
	ACHIEVEMENTS,
}

public class Cave : MonoBehaviour
{
	/// <summary>
	/// Initial capacity of the velocity stack that decelerate averages.
	/// </summary>
	private const int TOTAL_VELOCITY_SAMPLE_COUNT = 2;
	/// <summary>
	/// Per-frame multiplier on the fling velocity in decelerate, so 100 becomes 90, then 81.
	/// </summary>
	private const float SCROLL_DECELERATION_MODIFIER = 0.9f;
	/// <summary>
	/// Seconds that checkDelayedContentTouch waits.
	/// </summary>
	private const float CONTENT_TOUCH_DELAY = 0.15f;

	public GameObject mainCam;
	public Light mainLight;
	/// <summary>
	/// Parallel arrays indexed by monkey slot: entry m of each belongs to the same monkey, and
	/// currentId indexes them all, so they must line up slot by slot.
	/// </summary>
	public BMonkey[] monkeyList = new BMonkey[5];
	public Transform[] monkeyCamList = new Transform[5];
	public GameObject[] monkeyCageList = new GameObject[5];
	public GameObject[] monkeyPadlockList = new GameObject[5];
	/// <summary>
	/// Tap targets; null entries are skipped both when subscribing and when matching a released
	/// tap.
	/// </summary>
	public InputElement[] monkeyHitList = new InputElement[5];
	public CameraInputHandler camInput;

	// Mobile Camera Data ///////////////////////////////////////////////////////
	private string defaultWindow = "MainMenu";
	/// <summary>
	/// Set on a touch down over the idle main menu and read on touch up to decide whether the
	/// gesture counts as a swipe.
	/// </summary>
	private bool isCheckSwipe = false;
	/// <summary>
	/// Screen x of the touch down, subtracted from the release x to get the swipe distance.
	/// </summary>
	private float swipeStartX = 0f;

	/// <summary>
	/// Index of the monkey being viewed; it starts from the saved selection and changes only in
	/// ChangeCamera.
	/// </summary>
	private int currentId;
	private CaveView	curView;

	/// <summary>
	/// Breadcrumb trail appended as Start runs, showing the last step reached.
	/// </summary>
	private string debugStr = string.Empty;

	// Scrolling Variables //////////////////////////////////////////////
	private Stack<float> _velocities = new Stack<float>(TOTAL_VELOCITY_SAMPLE_COUNT);
    /// <summary>
    /// Full-screen rectangle captured in Start and used by hitTest.
    /// </summary>
    private Rect _touchFrame;
	private bool _isDragging = false;
	/// <summary>
	/// Achievements camera position as a percentage 0–100 along the camera paths; UpdateCamera
	/// divides it by 100.
	/// </summary>
	protected float _scrollPosition;
	///////////////////////////////////////////////////////////////////
	
	[HideInInspector]
	public CustomisableItem focusCustomisableItem = null;

	/// <summary>
	/// Switched on only when the quality level is above 1.
	/// </summary>
	public GameObject[] torches;

	/// <summary>
	/// Singleton reference, set by Awake or GetInstance and cleared in OnDestroy.
	/// </summary>
	private static Cave instance = null;

	/// <summary>
	/// Indices into the matching item lists below. UpdateItemLists points them at the worn item,
	/// and the Change methods step them with wrap-around.
	/// </summary>
	private int curHeadId;
	private int curTorsoId;
	private int curLegsId;
	private int curFeetId;
	private int curAddonId;

	/// <summary>
	/// Per-slot lists of items the current monkey may wear. Each has an empty id -1 item appended
	/// last, so none is ever empty. UpdateItemLists rebuilds them.
	/// </summary>
	[HideInInspector]
	public List<ClothingItem> headItems;
	[HideInInspector]
	public List<ClothingItem> torsoItems;
	[HideInInspector]
	public List<ClothingItem> legsItems;
	[HideInInspector]
	public List<ClothingItem> feetItems;
	[HideInInspector]
	public List<AddonItem> addonItems;

	/// <summary>
	/// Returns the registered instance, or creates a new CaveManager object carrying a Cave
	/// component if none is registered yet.
	/// </summary>
	public static Cave GetInstance()
	{
		if (instance == null)
		{
			GameObject go =  new GameObject("CaveManager");
			instance = go.AddComponent<Cave>();
		}
		return instance;
	}

	void Awake()
	{
		// Keeps the first instance; a later Cave does not replace it.
		if (instance == null)
		{
			instance = this;
		}
	}
	
	/// <summary>
	/// Clears the singleton so GetInstance does not hand out a destroyed component.
	/// </summary>
	private void OnDestroy()
	{
		instance = null;
	}
	
	/// <summary>
	/// Runs as a coroutine so the intro and the short refresh waits can span frames; the start
	/// window opens only after them.
	/// </summary>
	private IEnumerator Start()
	{
		// Lite builds open a different main menu by default.
		if (Jungle.GetInstance().isLite)
		{
			this.defaultWindow = "MainLiteMenu";
		}

		// Activate torches on higher quality levels.
		if(BMQualityManager.GetLevel() > 1)
		{
			for(int t = 0; t < torches.Length; t++)
			{
				torches[t].SetActiveRecursively(true);
			}
		}
		
		// Restores the device's normal screen sleep behaviour.
		Screen.sleepTimeout = SleepTimeout.SystemSetting;

		this._touchFrame = new Rect (0, 0, Screen.width, Screen.height);

		debugStr += "0,";
			
		this.currentId = BMGameSettings.GetInstance().currentSelectedMonkey;
		
		// Snap the camera to the selected monkey's viewpoint before anything animates.
		this.mainCam.transform.position = this.monkeyCamList[this.currentId].position;
		this.mainCam.transform.rotation = this.monkeyCamList[this.currentId].rotation;
		
		debugStr += "1,";

		for (int m = 0; m < this.monkeyList.Length; m++)
		{

			debugStr += "1a,";
			// Profile m pairs with monkey m, so the profile list needs at least as many entries as
			// monkeyList.
			MonkeyProfile mProfile = PlayerProfile.GetInstance().monkeys[m];
			BMonkey monkey = this.monkeyList[m];
			debugStr += "1b,";
			// Slot 0 never gets a cage toggle; for other slots, cage and padlock show exactly when
			// the profile is locked.
			if (m > 0)
			{
				this.monkeyCageList[m].active = !mProfile.isUnlocked;
				this.monkeyPadlockList[m].active = !mProfile.isUnlocked;
			}
			debugStr += "1c,";
			monkey.SetOutfit(mProfile.outfit);
			debugStr += "1d,";
			// Removes each monkey's own cameras and name label, which this scene does not use.
			monkey.DestroyAllCameras();
			debugStr += "1e,";
			monkey.DestroyNameLabel();
			debugStr += "1f,";
			// Only the selected monkey gets idle animations enabled, but every monkey still plays
			// its idle pose.
			if (m == this.currentId)
			{
				monkey.animManager.EnableIdles();
			}
			monkey.animManager.DoIdle();
		}

		this.debugStr += "2,";
		
		// Build the item lists for the selected monkey before any outfit cycling can happen.
		this.UpdateItemLists();
		
		// The intro plays once per device. The flag is written only after the intro coroutine
		// finishes, so quitting mid-intro replays it next time.
		if (PlayerPrefs.GetInt("doneCaveIntro", 0) == 0)
		{
			yield return StartCoroutine(this.StartIntro());
			
			PlayerPrefs.SetInt("doneCaveIntro", 1);
		}
		else
		{
			this.debugStr += "3,";
			// Without the intro, wait half a second, refresh the selected monkey and clear its
			// refresh flag, then wait another 0.1 s.
			yield return new WaitForSeconds(0.5f);

			this.debugStr += "4,";
			this.monkeyList[this.currentId].RefreshCharacter();
			BMGameSettings.GetInstance().GetCurrentMonkey().isNeedingRefresh = false;
			yield return new WaitForSeconds(0.1f);

			this.debugStr += "5,";
			this.debugStr += "6,";
		}

		// A one-shot override window wins over the default and is then cleared, so later entries
		// use the default.
		if (GameModeSettings.overrideStartWindow != string.Empty)
		{
			WindowManager2.GetInstance().OpenWindow(GameModeSettings.overrideStartWindow);

			GameModeSettings.overrideStartWindow = string.Empty;
		}
		else
		{
			WindowManager2.GetInstance().OpenWindow(this.defaultWindow);
		}

		debugStr += "7,";
	}

	/// <summary>
	/// Each subscription here is mirrored in OnDisable so handlers do not pile up across enable
	/// cycles.
	/// </summary>
	private void OnEnable()
	{
		GamenetOverlay.onVisibilityChanged += new GamenetOverlay.OnVisibilityChanged(this.ChangeGamenetVis);
		ZenroRa.DallenexClientAPI.OnUserLoginStateChange += this.OnUserLoginStateChange;

		camInput.inputAction += OnGlobalInputAction;

		for(int m = 0; m < monkeyHitList.Length; m++)
		{
			if (monkeyHitList[m] != null)
			{
				monkeyHitList[m].inputAction += OnInputAction;
			}
		}
	}

	private void OnDisable()
	{
		// Removing a freshly built delegate works because delegate equality compares target and
		// method.
		GamenetOverlay.onVisibilityChanged -= new GamenetOverlay.OnVisibilityChanged(this.ChangeGamenetVis);
		ZenroRa.DallenexClientAPI.OnUserLoginStateChange -= this.OnUserLoginStateChange;

		camInput.inputAction -= OnGlobalInputAction;

		for(int m = 0; m < monkeyHitList.Length; m++)
		{
			if (monkeyHitList[m] != null)
			{
				monkeyHitList[m].inputAction -= OnInputAction;
			}
		}
	}

	/// <summary>
	/// The viewed monkey is refreshed at once and its item lists rebuilt. Other monkeys are only
	/// flagged, and OnCompleteChangeCamera refreshes them when the camera reaches them. Cage and
	/// padlock visibility is re-read from the profiles.
	/// </summary>
	private void OnUserLoginStateChange(ZenroRa.DallenexClientAPI.LoginChangeState change, ZenroRa.User user)
	{
		for (int m = 0; m < this.monkeyList.Length; m++)
		{
			if (m == currentId)
			{
				monkeyList[m].RefreshCharacter(true);
				UpdateItemLists();
			}
			else
			{
				PlayerProfile.GetInstance().monkeys[m].isNeedingRefresh = true;
			}

			if (m > 0)
			{
				this.monkeyCageList[m].active = !PlayerProfile.GetInstance().monkeys[m].isUnlocked;
				this.monkeyPadlockList[m].active = !PlayerProfile.GetInstance().monkeys[m].isUnlocked;
			}
		}
	}

	/// <summary>
	/// Places the camera at the path start, then tweens a value from 0 to 1 over 7 s that
	/// UpdateIntroCamera turns into camera poses. It waits until no tweens remain on this object,
	/// then snaps to the selected monkey's viewpoint.
	/// </summary>
	private IEnumerator StartIntro()
	{
		this.mainCam.transform.position = iTween.PointOnPath(iTweenPath.GetPath("IntroCamPos"), 0.0f);
		
		iTween.ValueTo(this.gameObject, iTween.Hash("time", 7f, "from", 0, "to", 1, "easetype", iTween.EaseType.easeInOutSine, "onupdate", "UpdateIntroCamera"));
		
		// Polls every frame; any other tween on this object would also hold this loop.
		while (iTween.Count(this.gameObject) > 0)
		{
			yield return null;
		}
		
		this.mainCam.transform.position = this.monkeyCamList[this.currentId].position;
		this.mainCam.transform.rotation = this.monkeyCamList[this.currentId].rotation;
	}
	
	/// <summary>
	/// per runs from 0 to 1, and both paths are sampled at the same fraction so position and look
	/// target stay in step.
	/// </summary>
	private void UpdateIntroCamera(float per)
	{
		this.mainCam.transform.position = iTween.PointOnPath(iTweenPath.GetPath("IntroCamPos"), per);
		this.mainCam.transform.LookAt(iTween.PointOnPath(iTweenPath.GetPath("IntroCamLook"), per));
	}
	
	/// <summary>
	/// While the overlay is open, the scene camera and every UICamera-tagged handler stop taking
	/// input, so touches on the overlay are not also handled by the scene.
	/// </summary>
	private void ChangeGamenetVis(bool isOpen)
	{
		this.camInput.enabled = !isOpen;
		GameObject[] uiCameras = GameObject.FindGameObjectsWithTag("UICamera");
		
		for (int t = 0; t < uiCameras.Length; t++)
		{
			CameraInputHandler cih = uiCameras[t].GetComponent<CameraInputHandler>();
			
			if (cih != null)
			{
				cih.enabled = !isOpen;
			}
		}
	}

	/// <summary>
	/// A down on the idle main menu records x, and on up a move of more than a tenth of the screen
	/// width switches monkey. On a 1080-wide screen the threshold is 108 px, so releasing 150 px
	/// left of the start gives diff -150 and ChangeCamera(1).
	/// </summary>
	private void OnGlobalInputAction(InputElement element, InputElement.InputAction action, IInput input)
	{
		if (this.curView == CaveView.MONKEYS)
		{
			if (action == InputElement.InputAction.DOWN)
			{
				if (WindowManager2.GetInstance().GetState() == WindowManagerState.IDLE && WindowManager2.GetInstance().currentWindow != null)
				{
					if (WindowManager2.GetInstance().currentWindow.name == "MainMenu" || WindowManager2.GetInstance().currentWindow.name == "MainLiteMenu")
					{
						isCheckSwipe = true;
						swipeStartX = input.GetPosition().x;
					}
				}
			}
			else if (action == InputElement.InputAction.MOVE)
			{
			}
			else if (action == InputElement.InputAction.UP)
			{
				if (isCheckSwipe)
				{
					float diff = input.GetPosition().x - swipeStartX;
					// Screen.width / 10 is integer division, so the threshold is truncated to
					// whole pixels.
					if (diff < -Screen.width / 10)
					{
						this.ChangeCamera(1);
					}
					else if (diff > Screen.width / 10)
					{
						this.ChangeCamera(-1);
					}
				}

				// Reset on every up, so a later up without a qualifying down is ignored.
				isCheckSwipe = false;
			}
		}
	}

	/// <summary>
	/// Finds which monkey's hit element was released and starts its tap-back reaction; the first
	/// match wins.
	/// </summary>
	private void OnInputAction(InputElement element, InputElement.InputAction action, IInput input)
	{
		if (action == InputElement.InputAction.DOWN)
		{
		}
		else if (action == InputElement.InputAction.MOVE)
		{
		}
		else if (action == InputElement.InputAction.UP)
		{
			for (int m = 0; m < this.monkeyHitList.Length; m++)
			{
				if (monkeyHitList[m] != null && element == monkeyHitList[m])
				{
					StartCoroutine(this.monkeyList[m].CaveTapBack());
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Steps through headItems with wrap-around: with 4 items, index 3 plus 1 becomes 0 and index 0
	/// minus 1 becomes 3. A step past the end always lands on 0, not on a modulo position. The list
	/// always holds the empty item, so indexing stays in range.
	/// </summary>
	public void ChangeHead(int dir)
	{
		this.curHeadId += dir;
		if (this.curHeadId < 0)
		{
			this.curHeadId = this.headItems.Count-1;
		}
		else if (this.curHeadId >= this.headItems.Count)
		{
			this.curHeadId = 0;
		}
		
		this.monkeyList[this.currentId].mainOutfit.SetItem(this.headItems[this.curHeadId]);
		this.monkeyList[this.currentId].RefreshOutfit();
	}

	/// <summary>
	/// Same wrap-around stepping as ChangeHead, over torsoItems.
	/// </summary>
	public void ChangeTorso(int dir)
	{
		this.curTorsoId += dir;
		if (this.curTorsoId < 0)
		{
			this.curTorsoId = this.torsoItems.Count-1;
		}
		else if (this.curTorsoId >= this.torsoItems.Count)
		{
			this.curTorsoId = 0;
		}
		
		this.monkeyList[this.currentId].mainOutfit.SetItem(this.torsoItems[this.curTorsoId]);
		this.monkeyList[this.currentId].RefreshOutfit();
	}

	/// <summary>
	/// Same wrap-around stepping as ChangeHead, over legsItems.
	/// </summary>
	public void ChangeLegs(int dir)
	{
		this.curLegsId += dir;
		if (this.curLegsId < 0)
		{
			this.curLegsId = this.legsItems.Count-1;
		}
		else if (this.curLegsId >= this.legsItems.Count)
		{
			this.curLegsId = 0;
		}
		
		this.monkeyList[this.currentId].mainOutfit.SetItem(this.legsItems[this.curLegsId]);
		this.monkeyList[this.currentId].RefreshOutfit();
	}

	/// <summary>
	/// Same wrap-around stepping as ChangeHead, over feetItems.
	/// </summary>
	public void ChangeFeet(int dir)
	{
		this.curFeetId += dir;
		if (this.curFeetId < 0)
		{
			this.curFeetId = this.feetItems.Count-1;
		}
		else if (this.curFeetId >= this.feetItems.Count)
		{
			this.curFeetId = 0;
		}
		
		this.monkeyList[this.currentId].mainOutfit.SetItem(this.feetItems[this.curFeetId]);
		this.monkeyList[this.currentId].RefreshOutfit();
	}

	/// <summary>
	/// Same stepping over addonItems, but it applies through SetAddon and does a full
	/// RefreshCharacter rather than RefreshOutfit.
	/// </summary>
	public void ChangeAddon(int dir)
	{
		this.curAddonId += dir;
		if (this.curAddonId < 0)
		{
			this.curAddonId = this.addonItems.Count-1;
		}
		else if (this.curAddonId >= this.addonItems.Count)
		{
			this.curAddonId = 0;
		}

		this.monkeyList[this.currentId].mainOutfit.SetAddon(this.addonItems[this.curAddonId]);
		this.monkeyList[this.currentId].RefreshCharacter();
	}

	/// <summary>
	/// Drops any preview on the current monkey by resetting the preview outfit and then refreshing
	/// addons and outfit.
	/// </summary>
	public void ResetToNormalOutfit()
	{
		Debug.Log("Cave.ResetToNormalOutfit()");
		this.monkeyList[this.currentId].ResetPreviewOutfit();
		this.monkeyList[this.currentId].RefreshAddon();	// So preview addons are removed
		this.monkeyList[this.currentId].RefreshOutfit(true);
	}
	
	/// <summary>
	/// Resolves the outfit's clothing ids, then its addon ids, through the wardrobe into one list
	/// and applies it. Ids that resolve to null are skipped by the list overload.
	/// </summary>
	public void ChangeOutfit(OutfitItem outfit, bool isPreview, bool isRefresh)
	{
		Wardrobe wardrobe = Jungle.GetInstance().wardrobe;
		
		List<WearableItem> list = new List<WearableItem>();
		
		int cnt = outfit.clothingItems.Length;
		for (int c = 0; c < cnt; c++)
		{
			list.Add(wardrobe.GetWearableItemById(outfit.clothingItems[c]));
		}
		
		cnt = outfit.addonItems.Length;
		for (int a = 0; a < cnt; a++)
		{
			list.Add(wardrobe.GetWearableItemById(outfit.addonItems[a]));
		}
		
		this.ChangeOutfit(list, isPreview, isRefresh);
	}
	
	/// <summary>
	/// Applies the items to the main outfit and redraws the character.
	/// </summary>
	public void ChangeOutfit(List<WearableItem> items)
	{
		this.ChangeOutfit(items, false, true);
	}

	/// <summary>
	/// isPreview chooses the target outfit. With isRefresh, a preview first clears the preview
	/// outfit and removes the main outfit's active addons, while a main change removes the
	/// preview's active addons. Items are matched by exact runtime type, so subclasses such as
	/// EmptyAddonItem fit neither branch and are passed over.
	/// </summary>
	public void ChangeOutfit(List<WearableItem> items, bool isPreview, bool isRefresh)
	{
		Debug.Log("Cave.ChangeOutfit - items.Count:" + items.Count + ", isPreview:" + isPreview + ", isRefresh:" + isRefresh);
		// Set even when isRefresh is false, before any item is applied.
		monkeyList[currentId].isPreviewingOutfit = isPreview;

		Outfit outfit;

		if (isPreview)
		{
			outfit = this.monkeyList[this.currentId].previewOutfit;
			if (isRefresh)
			{
				outfit.Clear(true);
				monkeyList[currentId].mainOutfit.DestroyActiveAddons();
			}
		}
		else
		{
			outfit = this.monkeyList[this.currentId].mainOutfit;
			if (isRefresh)
			{
				monkeyList[currentId].previewOutfit.DestroyActiveAddons();
			}
		}
		
		for(int i = 0; i < items.Count; i++)
		{
			WearableItem item = items[i];
			if (item != null)
			{
				if (item.GetType() == typeof(ClothingItem))
				{
					outfit.SetItem((ClothingItem)item);
				}
				else if (item.GetType() == typeof(AddonItem))
				{
					outfit.SetAddon((AddonItem)item);
				}
			}
		}

		// Without isRefresh the outfit data changes but the character is not redrawn until
		// something refreshes it.
		if (isRefresh)
		{
			monkeyList[currentId].RefreshCharacter();
		}
	}

	
	
	// List Methods ///////////////////////////////////////////////////////////
	
	
	public void UpdateItemLists()
	{
		// Collects every clothing and addon id from unlocked outfits and builds per-slot lists
		// filtered to those ids. It then points each index at the monkey's currently worn item, or
		// at the last entry, the empty item, when nothing matches.
		List<int> availClothingIds = new List<int>();
		
		
		Wardrobe wardrobe = Jungle.GetInstance().wardrobe;
		
		int cnt = wardrobe.outfitItems.Count;
		for(int i = 0; i < cnt; i++)
		{
			OutfitItem outfit = wardrobe.outfitItems[i];
			// Locked outfits contribute none of their ids, but an id shared with an unlocked
			// outfit still gets in through that one.
			if (!outfit.isLocked)
			{
				int cnt2 = outfit.clothingItems.Length;
				for(int j = 0; j < cnt2; j++)
				{
						availClothingIds.Add(outfit.clothingItems[j]);
				}
				cnt2 = outfit.addonItems.Length;
				for(int j = 0; j < cnt2; j++)
				{
						availClothingIds.Add(outfit.addonItems[j]);
				}
			}
		}
		
		this.headItems = this.UpdateItemList(ItemType.HEAD, availClothingIds);
		this.torsoItems = this.UpdateItemList(ItemType.TORSO, availClothingIds);
		this.legsItems = this.UpdateItemList(ItemType.LEGS, availClothingIds);
		this.feetItems = this.UpdateItemList(ItemType.FEET, availClothingIds);
		this.feetItems = this.UpdateItemList(ItemType.FEET, availClothingIds);
		this.addonItems = this.UpdateAddonList(availClothingIds);
		
		BMonkey curMonkey = this.monkeyList[this.currentId];
		
		// Defaults to the last entry, the empty item, when the slot is bare or the worn item is
		// not in the list.
		this.curHeadId = this.headItems.Count - 1;
		
		if (curMonkey.mainOutfit.headItems.Count > 0)
		{
			for (int i = 0; i < this.headItems.Count; i++)
			{
				// Only the first worn item in the slot is matched.
				if (curMonkey.mainOutfit.headItems[0].id == this.headItems[i].id)
				{
					this.curHeadId = i;
					break;
				}
			}
		}
		
		this.curTorsoId = this.torsoItems.Count - 1;
		
		if (curMonkey.mainOutfit.torsoItems.Count > 0)
		{
			for (int i = 0; i < this.torsoItems.Count; i++)
			{
				if (curMonkey.mainOutfit.torsoItems[0].id == this.torsoItems[i].id)
				{
					this.curTorsoId = i;
					break;
				}
			}
		}
		
		this.curLegsId = this.legsItems.Count - 1;
		
		if (curMonkey.mainOutfit.legsItems.Count > 0)
		{
			for (int i = 0; i < this.legsItems.Count; i++)
			{
				if (curMonkey.mainOutfit.legsItems[0].id == this.legsItems[i].id)
				{
					this.curLegsId = i;
					break;
				}
			}
		}
		
		this.curFeetId = this.feetItems.Count - 1;
		
		if (curMonkey.mainOutfit.feetItems.Count > 0)
		{
			for (int i = 0; i < this.feetItems.Count; i++)
			{
				if (curMonkey.mainOutfit.feetItems[0].id == this.feetItems[i].id)
				{
					this.curFeetId = i;
					break;
				}
			}
		}
		
		// Same defaulting and first-item match as the clothing slots, over addons.
		this.curAddonId = this.addonItems.Count - 1;
		
		if (curMonkey.mainOutfit.addons.Count > 0)
		{
			for (int i = 0; i < this.addonItems.Count; i++)
			{
				if (curMonkey.mainOutfit.addons[0].id == this.addonItems[i].id)
				{
					this.curAddonId = i;
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Fetches the wardrobe's items of this type for the current monkey type, appends an empty item
	/// and removes in place any item whose id is unavailable, keeping id -1 entries. The i-- after
	/// RemoveAt revisits the index the next item shifted into. For example, ids [5, 7, -1] with
	/// only 7 available give [7, -1].
	/// </summary>
	private	List<ClothingItem> UpdateItemList(ItemType type, List<int> availableItems)
	{
		List<ClothingItem> items = Jungle.GetInstance().wardrobe.GetClothingItems(this.monkeyList[this.currentId].monkeyType, type);
		items.Add(new EmptyClothingItem(type));
		for(int i = 0; i < items.Count; i++)
		{
			if(!availableItems.Contains(items[i].id) && items[i].id != -1)
			{
				items.RemoveAt(i);
				i--;
			}
		}
		return items;
	}

	/// <summary>
	/// Same filtering for addons, with an EmptyAddonItem appended and always kept.
	/// </summary>
	private	List<AddonItem> UpdateAddonList(List<int> availableItems)
	{
		List<AddonItem> items = Jungle.GetInstance().wardrobe.GetAddons(this.monkeyList[this.currentId].monkeyType);
		items.Add(new EmptyAddonItem());
		for(int i = 0; i < items.Count; i++)
		{
			if(!availableItems.Contains(items[i].id) && items[i].id != -1)
			{
				items.RemoveAt(i);
				i--;
			}
		}
		return items;
	}

	private void OnInputDown(InputElement.InputAction action, IInput input)
	{
		switch (action)
		{
		case InputElement.InputAction.MOVE:
			{
				break;
			}
		}
	}
		
	
	// Monkey Unlock Methods //////////////////////////////////////////////////
	
	public void UnlockMonkey(int id)
	{
		// Plays the unlock celebration on monkey id: idle animations, a grin, and a celebration
		// animation with a smiling face set for afterwards. It then hides that slot's cage and
		// padlock and changes no profile state.
		Debug.Log("Cave.UnlockMonkey(" + id + ")");
		
		BMonkey monkey = this.monkeyList[id];
		monkey.animManager.StartIdleAnims(5,5);
		monkey.face.ChangeExpression(EyeType.SCRUNCH, MouthType.GRIN);
		monkey.animManager.postAnimExpression = new MonkeyFaceExpression(EyeType.ANGRY_THIN, MouthType.SMILE);
		monkey.animManager.PlayAnim("SmallCelebrate2");
		
		this.monkeyCageList[id].active = false;
		this.monkeyPadlockList[id].active = false;
	}
	
	
	// Cam Methods ////////////////////////////////////////////////////////////
	
	
	public BMonkey GetCurrentMonkey()
	{
		return this.monkeyList[currentId];
	}
	
	/// <summary>
	/// Moves the view one monkey along, clamping at both ends instead of wrapping, so from 0 with
	/// dir -1 the id stays 0 and nothing happens. On a real change it swaps which monkey idles,
	/// saves the selection, rebuilds the item lists and updates the menu.
	/// </summary>
	public void ChangeCamera(int dir)
	{
		int id = this.currentId + dir;
		if (id < 0)
		{
			id = 0;
		}
		else if (id >= this.monkeyCamList.Length)
		{
			id = this.monkeyCamList.Length-1;
		}
		if (id != this.currentId)
		{
			this.monkeyList[this.currentId].animManager.DisableIdles();
			this.currentId = id;
			this.monkeyList[this.currentId].animManager.EnableIdles();
			
			BMGameSettings.GetInstance().UpdateCurrentSelectedMonkey(this.currentId);
			this.UpdateItemLists();

			if(Jungle.GetInstance().isLite)
			{
				(WindowManager2.GetInstance().currentWindow as MainLiteMenu).CheckValidArrows();
				(WindowManager2.GetInstance().currentWindow as MainLiteMenu).HideMonkeyDetails();
				
			}
			else
			{
				(WindowManager2.GetInstance().currentWindow as MainMenu).CheckValidArrows();
				(WindowManager2.GetInstance().currentWindow as MainMenu).HideMonkeyDetails();
			}

			// The light fades out over 0.25 s, half the 0.5 s camera move, so the scene is dark
			// mid-flight; the move's completion calls OnCompleteChangeCamera on this object.
			iTween.FadeTo(this.mainLight.gameObject, iTween.Hash("time", 0.25f, "alpha", 0f, "easetype", iTween.EaseType.linear, "oncomplete", "OnMidChangeCamera", "oncompletetarget", this.gameObject));
			iTween.MoveTo(this.mainCam, iTween.Hash("time", 0.5f, "position", this.monkeyCamList[this.currentId], "easetype", iTween.EaseType.easeInOutCubic, "oncomplete", "OnCompleteChangeCamera", "oncompletetarget", this.gameObject));
			iTween.RotateTo(this.mainCam, iTween.Hash("time", 0.5f, "rotation", this.monkeyCamList[this.currentId], "easetype", iTween.EaseType.easeInOutCubic));
		}
	}

	/// <summary>
	/// When the camera arrives, the light fades back in only for an unlocked monkey. A monkey
	/// flagged for refresh is refreshed now and its flag cleared, and the menu's monkey details
	/// reappear.
	/// </summary>
	private void OnCompleteChangeCamera()
	{
		if (BMGameSettings.GetInstance().GetCurrentMonkey().isUnlocked)
		{
			iTween.FadeTo(this.mainLight.gameObject, iTween.Hash("time", 0.25f, "alpha", 1f, "easetype", iTween.EaseType.linear, "oncomplete", "OnMidChangeCamera", "oncompletetarget", this.gameObject));
		}
		if (BMGameSettings.GetInstance().GetCurrentMonkey().isNeedingRefresh)
		{
			StartCoroutine(this.RefreshMonkeyOutfit());
			BMGameSettings.GetInstance().GetCurrentMonkey().isNeedingRefresh = false;
		}

		if(Jungle.GetInstance().isLite)
		{
			(WindowManager2.GetInstance().currentWindow as MainLiteMenu).ShowMonkeyDetails();
		}
		else
		{
			(WindowManager2.GetInstance().currentWindow as MainMenu).ShowMonkeyDetails();
		}

	}
	
	/// <summary>
	/// Shows the menu's two loading icons and waits 0.1 s so they can render before
	/// RefreshCharacter(true) runs, then hides them.
	/// </summary>
	private IEnumerator RefreshMonkeyOutfit()
	{
		if(WindowManager2.GetInstance().currentWindow.name == "MainMenu" || WindowManager2.GetInstance().currentWindow.name == "MainLiteMenu")
		{
			MainMenu win = (MainMenu) WindowManager2.GetInstance().currentWindow;
			win.loadingIcon1.SetActiveRecursively(true);
			win.loadingIcon2.SetActiveRecursively(true);
			yield return new WaitForSeconds(0.1f);
		}
		
		this.monkeyList[this.currentId].RefreshCharacter(true);
		
		if(WindowManager2.GetInstance().currentWindow.name == "MainMenu" || WindowManager2.GetInstance().currentWindow.name == "MainLiteMenu")
		{
			MainMenu win = (MainMenu) WindowManager2.GetInstance().currentWindow;
			win.loadingIcon1.SetActiveRecursively(false);
			win.loadingIcon2.SetActiveRecursively(false);
		}
	}
	
	
	// Change Window Methods //////////////////////////////////////////////////
	
	
	public void GoToMonkeys()
	{	
		// Closes the current window, sets camera input back to an empty layer mask and tweens the
		// camera home over 1.5 s. The main menu opens only when the rotation tween completes.
		WindowManager2.GetInstance().CloseWindow();
		curView = CaveView.MONKEYS;
		camInput.layerMask = "";
		iTween.MoveTo(this.mainCam, iTween.Hash("time", 1.5f, "position", this.monkeyCamList[this.currentId], "easetype", iTween.EaseType.easeInOutSine));
		iTween.RotateTo(this.mainCam, iTween.Hash("time", 1.5f, "rotation", this.monkeyCamList[this.currentId], "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "OnGoToMonkeysFinished", "oncompletetarget", this.gameObject));
	}
	
	private void OnGoToMonkeysFinished()
	{
		WindowManager2.GetInstance().GoToMainMenu();
	}

	/// <summary>
	/// Closes the window, limits camera input to the Achievements layer and resets scroll to the
	/// top. It flies the camera to 5% along the achievements path with a fixed rotation over 1.4 s,
	/// and the achievements menu opens when the rotation finishes.
	/// </summary>
	public void GoToAchievements()
	{
		WindowManager2.GetInstance().CloseWindow();
		curView = CaveView.ACHIEVEMENTS;
		camInput.layerMask = "Achievements";
		_scrollPosition = 0;
		Vector3 rotPos = new Vector3(3.68f,50,0);
		iTween.MoveTo(this.mainCam, iTween.Hash("time", 1.4f, "position", iTween.PointOnPath(iTweenPath.GetPath("AchievementsCamPos"), 0.05f), "easetype", iTween.EaseType.easeInOutSine));
		iTween.RotateTo(this.mainCam, iTween.Hash("time", 1.4f, "rotation", rotPos, "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "OnGoToAchievementsFinished", "oncompletetarget", this.gameObject));
	}
	
	private void OnGoToAchievementsFinished()
	{
		WindowManager2.GetInstance().OpenWindow("AchievementsMenu");
	}

	// Scroll View Methods ////////////////////////////////////////////////////

	public bool highlighted { get; set; }
	public bool hidden { get; set; }
	/// <summary>
	/// The hit area is the full screen as sized in Start, so hitTest accepts any point inside it.
	/// </summary>
	public Rect touchFrame { get { return this._touchFrame; } }
	public Vector3 position { get; set; }
	
	public bool hitTest(Vector2 point)
	{
		return this.touchFrame.Contains(point);
	}
	
	
	/// <summary>
	/// Averages the sampled velocities, then each frame moves the scroll by velocity times frame
	/// time and shrinks velocity by 0.9. It stops on a drag, on zero velocity or when the next
	/// position leaves the open range 0–100. An average of 50 at 60 fps moves about 0.83 in the
	/// first frame, then 0.75.
	/// </summary>
	private	IEnumerator decelerate()
	{
        var total = 0f;
        foreach(var v in _velocities)
		{
			total += v;
		}
        var avgVelocity = total / _velocities.Count;
		while (!_isDragging)
		{
			var deltaMovement = avgVelocity * Time.deltaTime;
			var newTop = _scrollPosition  - deltaMovement;
			// The step is rejected rather than clamped, so scrolling stops short of an edge
			// instead of landing on it.
			if (Mathf.Abs(avgVelocity) > 0 && newTop < 100 && newTop > 0)
			{
				_scrollPosition = newTop;
				UpdateCamera();
				avgVelocity *= SCROLL_DECELERATION_MODIFIER;
				yield return null;
			}
			else
			{
				break;
			}
		}
	}

	/// <summary>
	/// Eases from the current position to target over 0.4 s with a quartic ease-out, truncating
	/// each step to a whole number; a drag cancels it. A final UpdateCamera runs after the loop
	/// either way.
	/// </summary>
	private IEnumerator scrollToInset(int target)
	{
		var start = _scrollPosition;
		var startTime = Time.time;
		var duration = .4f;
		var running = true;
		while (!_isDragging && running)
		{
			var easPos = Mathf.Clamp01((Time.time - startTime) / duration);
			easPos = Easing.Quartic.easeOut(easPos);
			_scrollPosition = (int)Mathf.Lerp(start, target, easPos);
			UpdateCamera();
			if (startTime + duration <= Time.time)
			{
				// running is cleared only after this frame's update, so the last frame applies the
				// clamped end fraction.
				running = false;
			}
			yield return null;
		}
		UpdateCamera();
	}

	/// <summary>
	/// Maps scroll 0–100 to a fraction of both achievement paths. Because _scrollPosition is a
	/// float, 50 becomes 0.5 rather than truncating to 0.
	/// </summary>
	private void UpdateCamera()
	{
		Debug.Log("    _scrollPosition:" + _scrollPosition + ", pos:" + iTween.PointOnPath(iTweenPath.GetPath("AchievementsCamLook"), _scrollPosition/100));
		mainCam.transform.position = iTween.PointOnPath(iTweenPath.GetPath("AchievementsCamPos"), _scrollPosition/100);
		mainCam.transform.LookAt(iTween.PointOnPath(iTweenPath.GetPath("AchievementsCamLook"), _scrollPosition/100));
	}

	/// <summary>
	/// Completes after CONTENT_TOUCH_DELAY seconds and does nothing else.
	/// </summary>
	public IEnumerator checkDelayedContentTouch()
	{
		yield return new WaitForSeconds(CONTENT_TOUCH_DELAY);
	}
	
	/// <summary>
	/// Only the animated path does anything; with animated false the scroll position is left
	/// unchanged.
	/// </summary>
	public void scrollTo(int newTop, bool animated)
	{
		if (animated)
		{
			StartCoroutine(scrollToInset(newTop));
		}
	}
}

/*
 * Runs the startup sequence. Start initialises the managers, tracking, alerts and purchasing, then
 * subscribes to settings updates and initialises settings. Each update records the player-prefs
 * version and starts LoadSection2. In full builds that loads the character bundles behind a
 * progress bar; then it applies unlocked wardrobe items and costs, shows a spinner and warms
 * shaders. Lite builds go straight to the next scene. Full builds start the online client and
 * overlay, and the client's init callback picks the scene.
 */
using System.Collections;
using System.Collections.Generic;
using ZenroRa;
using UnityEngine;

public class InitLoadScene : MonoBehaviour
{

		public tk2dTextMesh mainLabel;
		public GameObject loadingIcon;
		public GameObject loadingIconShadow;
		public UIMaskQuad progBar;
		public tk2dSprite progBG;
	
		private static ReflectiveStrings.HasValue lc;
		private string debugStr = string.Empty;
	
		void Start ()
		{
				Start2 ();
		}
	
		void Start2 ()
		{

				GlobalSoundManager.GetInstance ();
				BMQualityManager.Init ();
				
				loadingIcon.SetActiveRecursively (false);
				loadingIconShadow.SetActiveRecursively (false);
				progBar.UpdateValue(0f);

				BMGameSettings.GetInstance ();
				Rawplot.Init();
				// The lambda runs each time the token is resolved, so it reflects whichever monkey
				// is current at that moment.
				ReflectiveStrings.Add("[Monkey]", () => BMGameSettings.GetInstance().GetCurrentMonkey().id.ToString());
		
				Alerts.AddHandler ("Internal", new AlertHandlerBattleMonkeys ());
		
				GameSettings.additionalProperties.Add ("androidTex", Jungle.GetInstance ().androidSubTarget.ToString ());
				GameSettings.additionalProperties.Add ("androidIsLite", Jungle.GetInstance ().isLite.ToString ());
		
				// Subscribing before Init means an update raised during Init still reaches this
				// scene.
				GameSettings.gameSettingsUpdated += OnGameSettingsUpdated;
				GameSettings.Init ();
				Notifications.Init ();
				ChartBoostManager.GetInstance ();
				
				PurchaseHandler.instance.Init ();
				PurchaseManager.Init(IAPManager.GetIAPList(), true, "YOUR_STORE_PUBLIC_KEY"); 
		}
		
		/// <summary>
		/// The event is static, so without this a destroyed scene object would stay subscribed.
		/// </summary>
		void OnDestroy ()
		{
				GameSettings.gameSettingsUpdated -= OnGameSettingsUpdated;
		
		}
	
		void OnGameSettingsUpdated ()
		{
				Debug.Log("InitLoadScene.OnGameSettingsUpdated");
				int ppVersion = GameSettings.instance.definition.playerPrefsVersion;
				int current = PlayerPrefs.GetInt("ppVersion", 0);
				
				if (ppVersion != current) {
			
						PlayerPrefs.SetInt ("ppVersion", ppVersion);
			
				}
				StartCoroutine (LoadSection2 ());
		}
	
		IEnumerator LoadSection2 ()
		{
		
				// Lite builds skip bundle loading and the progress bar.
				if (!Jungle.GetInstance ().isLite) {
						mainLabel.text = "GATHERING MONKEYS";
						mainLabel.Commit ();
						
						
						
						loadingIcon.SetActiveRecursively (false);
						loadingIconShadow.SetActiveRecursively (false);
						
						progBar.gameObject.active = true;
						progBG.gameObject.active = true;
						
						float startVal = 0f;
						float barFactor = 1f;
						progBar.UpdateValue(startVal);
						debugStr += "Init - LoadOutfits()\n";
						// Yielding on the nested coroutine holds this one until the character
						// bundles are loaded.
						yield return StartCoroutine (Jungle.GetInstance ().LoadCharacterAssetBundles (progBar, startVal, barFactor)); //load assetBundle
						debugStr += "Init - Finish()\n";

				}
				yield return new WaitForSeconds (.2f);
				
				
				
				Jungle.GetInstance ().wardrobe.ApplyUnlockedItems (PlayerProfile.GetInstance ().availableCustomisableItemIds);
				Jungle.GetInstance ().UpdateItemCosts ();
				
				
				
				
				mainLabel.text = "LOADING";
				mainLabel.Commit ();
				
				loadingIcon.SetActiveRecursively (true);
				loadingIconShadow.SetActiveRecursively (true);
				
				progBar.gameObject.active = false;
				progBG.gameObject.active = false;
		
				Shader.WarmupAllShaders ();
		
				if (Jungle.GetInstance ().isLite) {
						GoToLiteGame ();
				} else {
						// Subscribing before Init means the callback can't be missed, and
						// OnGamenetClientInit removes it after its first call.
						DallenexClientAPI.OnClientInit += OnGamenetClientInit;
						IUserProvider provider = new BMUserProvider ();
						
						DallenexClientAPI.Init (2, 2, "YOUR_ZENRORA_KEY", provider);
		
						GamenetOverlay.Init (new BattleMonkeysGamenetExtension ());
		
						GamenetOverlay.AddButton<GamenetOverlayWelcomeView> (new GeekSpriteReference ("GamenetGeekSprites", "Icon_Home"), GamenetMenu.ButtonType.ShowOnLogout);
						GamenetOverlay.AddButton<GamenetOverlayBattleMonkeysView> (new GeekSpriteReference ("GeekSpriteManager", "IconGamenet"), GamenetMenu.ButtonType.ShowOnLogin);
						GamenetOverlay.AddButton<GamenetOverlayLeaderboardView> (new GeekSpriteReference ("GamenetGeekSprites", "Icon_Leaderboard_World"), GamenetMenu.ButtonType.ShowAlways);
						GamenetOverlay.AddButton<GamenetOverlayDamageLeaderboardView> (new GeekSpriteReference ("GeekSpriteManager", "Icon_Leaderboard_World_Damage"), GamenetMenu.ButtonType.ShowAlways);
						GamenetOverlay.AddButton<GamenetOverlayAccountView> (new GeekSpriteReference ("GamenetGeekSprites", "Icon_Account"), GamenetMenu.ButtonType.ShowOnLogin);
						GamenetOverlay.instance.defaultPanel = "GamenetOverlayBattleMonkeysView";
				}
		}
		void OnGamenetClientInit ()
		{
				DallenexClientAPI.OnClientInit -= OnGamenetClientInit;
				// A value of 2 goes straight to a server game; otherwise unfinished training goes
				// to training. If neither applies, the scene the loader already has queued is
				// used.
				if (GameSettings.instance.definition.straightToMultiplayer == 2)
				{
						GameModeSettings.mode = GameMode.SERVER;
						SceneLoader.GetInstance ().queueScene = "Game";
				}
				else if (PlayerPrefs.GetInt("trainingComplete", 0) == 0)
				{
						GameModeSettings.mode = GameMode.TRAINING;
						SceneLoader.GetInstance ().queueScene = "Game";
				}

				StartCoroutine (SceneLoader.GetInstance ().GoToNextScene ());
		}
	
		/// <summary>
		/// The lite path has the same training check but no server option.
		/// </summary>
		void GoToLiteGame ()
		{
		
				if (PlayerPrefs.GetInt ("trainingComplete", 0) == 0) {
						GameModeSettings.mode = GameMode.TRAINING;
						SceneLoader.GetInstance ().queueScene = "Game";
				}
				StartCoroutine (SceneLoader.GetInstance ().GoToNextScene ());
		}
}

/*
 * Drives the multiplayer session over a SmartFox client. Awake creates the client and registers
 * the base class's handlers. Connect shows a status on the loading label and connects to the
 * configured address, and a successful connection leads to Login, which sends the player's
 * identity and loadout. Server extension responses arrive as short command codes in
 * OnExtensionResponse, which either updates the waiting screen or raises the static events that
 * game code subscribes to. The Send methods and QuitGame go the other way, posting commands to the
 * joined game room.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

public class BMSmartFoxManager : SmartFoxManager {
	public tk2dTextMesh loadingLabel;
	public TipLoader tips;

	/// <summary>
	/// Set by the first Awake or by GetInstance, and cleared in OnDestroy.
	/// </summary>
	private static BMSmartFoxManager instance;

	public delegate void DallenexAlerts(string[] messages);
	public static event System.Action<int[], string[], int, string> gameInited;
	public static event System.Action<int> onStartNextTurn;
	public static event Action<string> onConnectionLost;
	public delegate void ProcessTurn(int[] boardData, string[] moveData, string[] playoutData, string[] battleOffData, string[] debugData);
	public static event ProcessTurn onProcessTurn;
	
	public delegate void MultiGameOver(int oldRating, int newRating, int streak, int finalPosition, int isLowestRankedWin, int xp, int coins, int pointsMultiplier, int gems);
	public static event MultiGameOver onMultiGameOver;
	public static event DallenexAlerts onDallenexAlerts;

	/// <summary>
	/// Returns the stored instance, or builds a bare GameObject with this component. Unity runs
	/// Awake inside AddComponent, so the new object has already stored itself and created its
	/// client before the assignment below.
	/// </summary>
	public static BMSmartFoxManager GetInstance()
	{
		if(instance == null)
		{
			Debug.Log("BM.GetInstance");
			GameObject instanceGO = new GameObject("BMSmartFoxManager");
			instance = instanceGO.AddComponent<BMSmartFoxManager>();
			Debug.Log("---instance:" + instance);
		}
		
		return instance;
	}
	
	/// <summary>
	/// Init picks an address from the serialized mode. The client must exist before
	/// AddEventListeners, which registers handlers on it.
	/// </summary>
	void Awake()
	{
		if(instance == null)
		{
			instance = this;
		}

		instance.Init();
		
		smartFox = new SmartFox(isDebug);
		AddEventListeners();
	}

	void OnDestroy()
	{
		instance = null;
	}

	public override void Connect()
	{
		loadingLabel.text = "CONNECTING";
		loadingLabel.Commit();
		// Replaces the address Init chose from the mode with the one in the game settings, so on
		// this path the mode-based addresses are not used.
		this.ip = GameSettings.instance.definition.mpIP;
		base.Connect ();
	}

	public override void OnConnectionLost (BaseEvent evt)
	{
		Debug.Log("BMSFS.OnConnectionLost");
		// The base call clears gameRoom first, so the Send methods stop sending before any
		// subscriber runs.
		base.OnConnectionLost (evt);
		if(onConnectionLost != null)
		{
			// Reads the event's string "reason"; a missing key throws here, before any
			// handler runs.
			onConnectionLost((string)evt.Params["reason"]);
		}
	}
	
	
	protected override void OnConnectionFail()
	{
		Debug.Log("BMSFS.OnConnectionFail");
		// The alert's OK button returns to the Cave scene through ReturnToMainMenu.
		WindowManager2.GetInstance("Alerts").OpenWindow("AlertMenu", new AlertMenuParams(){text="Uh oh, multiplayer not available. We're looking into it!", okFunc=ReturnToMainMenu}); 
	}
	protected void ReturnToMainMenu()
	{
		SceneLoader.GetInstance().LoadScene("Cave");
	}
	
	protected override void Login()
	{
		Sfs2X.Entities.Data.ISFSObject param = new Sfs2X.Entities.Data.SFSObject();

		bool isGuest = true;

		// Only a logged-in account session supplies a real identity; otherwise the guest branch
		// below fills name and presName.
		if(ZenroRa.DallenexClientAPI.instance != null && ZenroRa.DallenexClientAPI.instance.isLoggedIn)
		{
			BMUser bmUser = ZenroRa.DallenexClientAPI.instance.userManager.localUser as BMUser;
			
			param.PutUtfString("name", PlayerProfile.GetInstance().username);
			param.PutUtfString("presName", bmUser.GetPresentableName());
			param.PutUtfString("sessionKey", ZenroRa.DallenexClientAPI.instance.details.sessionKey);
			param.PutUtfString("sessionGuid", ZenroRa.DallenexClientAPI.instance.details.guid);
			// This empty value is replaced further down, where device is put again with the device
			// model for every login.
			param.PutUtfString("device", "");
			param.PutBool("isGuest", false);

			isGuest = false;
		}
		
		if(isGuest)
		{
			// Range with int bounds excludes the upper bound, so names run from Guest0 to
			// Guest99999.
			string guestId = "Guest"+UnityEngine.Random.Range(0, 100000);
			param.PutUtfString("name", guestId);
			param.PutUtfString("presName", guestId);
			param.PutBool("isGuest", true);
		}
		
		param.PutInt("charId", BMGameSettings.GetInstance().lastSelectedAvailableMonkey);
		param.PutUtfString("outfit", BMGameSettings.GetInstance().GetCurrentAvailableMonkey().outfit.GetData());
		// Looks up the selected character's celebration id in the wardrobe; an unknown id sends an
		// empty victory string instead of failing.
		AnimationItem animItem = Jungle.GetInstance().wardrobe.GetAnimationItemById(BMGameSettings.GetInstance().GetCurrentAvailableMonkey().celebration);
		if(animItem != null)
		{
			param.PutUtfString("victory", animItem.animName);
		}
		else
		{
			param.PutUtfString("victory", string.Empty);
		}
		param.PutUtfString("serverVersion", this.serverVersion);
		param.PutInt("serverBundleVersion", this.serverBundleVersion);

		// The random default is generated on every call, even when the key exists, and this method
		// never writes sfsUniqueId back.
		param.PutUtfString("uniqueId", UnityEngine.PlayerPrefs.GetString("sfsUniqueId", GetRandomId(16)));
		param.PutBool("isLocal", true);
		param.PutUtfString("device", SystemInfo.deviceModel);
		param.PutUtfString("platform", Application.platform.ToString());
		Debug.Log("---param.GetUtfString('name'):" + param.GetUtfString("name"));
		// The chosen name is also the request's user name, sent with an empty password; the whole
		// object goes along as login parameters to the zone in zoneName.
		smartFox.Send(new LoginRequest(param.GetUtfString("name"), string.Empty, this.zoneName, param));
	}

	/// <summary>
	/// Chooses the alert by exact match on the server's error text. The old-version window is an
	/// overlay with no return action, while the full-server and generic alerts send the player back
	/// to the Cave scene.
	/// </summary>
	public override void OnLoginError(BaseEvent evt)
	{
		Debug.Log("SFS.OnLoginError");

		string msg = (string)evt.Params["errorMessage"];
		Debug.Log("---msg:" + msg);
		if(msg == "User has old version")
		{
			string newVersionMessage = string.Empty;
			// Browser-hosted builds are told to refresh; every other platform is told to download.
			if(Application.platform == RuntimePlatform.WindowsWebPlayer || 
			   Application.platform == RuntimePlatform.OSXWebPlayer || 
			   Application.platform == RuntimePlatform.NaCl)
			{
				newVersionMessage = "New version available! Please refresh!";
			}
			else
			{
				newVersionMessage = "New version available! Please download the latest version!";
			}
			WindowManager2.GetInstance("Alerts").OpenWindowOverlay("OldVersionMenu", new OldVersionMenuParams(){message=newVersionMessage}); 
		}
		else if(msg == "The server is full")
		{
			WindowManager2.GetInstance("Alerts").OpenWindow("AlertMenu", new AlertMenuParams(){text="Sorry, server is full! Please try again in a bit!", okFunc=ReturnToMainMenu}); 
		}
		else
		{
			WindowManager2.GetInstance("Alerts").OpenWindow("AlertMenu", new AlertMenuParams(){text="Sorry, couldn't log you in. Please try again in a bit!", okFunc=ReturnToMainMenu}); 
		}
	}

	/// <summary>
	/// Dispatches on the cmd string, with params holding a payload whose keys depend on the
	/// command; an unknown command matches no case and has no effect.
	/// </summary>
	public override void OnExtensionResponse(BaseEvent evt)
	{
		Debug.Log("BMSFS.OnExtensionResponse");
		string cmd = (string)evt.Params["cmd"];
		Debug.Log("     cmd:" + cmd);
		ISFSObject param = (SFSObject)evt.Params["params"];
		
		switch(cmd)
		{
		case "rS": //reboot server
		{
			int offlineTime = param.GetInt("t");
			loadingLabel.text = "REBOOTING SERVER, HANG TIGHT!";
			loadingLabel.Commit();
			tips.UpdateTip();
			break;
		}
		case "wU": //waiting update
		{
			int waiting = param.GetInt("w");
			// Clamped so the label never shows zero: w of 0 reads WAITING FOR 1 PLAYER, and w of 3
			// reads WAITING FOR 3 PLAYERS.
			if(waiting < 1) { waiting = 1; }
			loadingLabel.text = "WAITING FOR " + waiting + " PLAYER" + ((waiting > 1)?"S":string.Empty);
			loadingLabel.Commit();
			tips.UpdateTip();
			break;
		}
		case "iG": //initialize game
		{
			// Removes the whole loading screen, which is the label's parent, then hands the board,
			// players and starting values to gameInited subscribers.
			Destroy(loadingLabel.transform.parent.gameObject);
			if(gameInited != null)
			{
				gameInited(param.GetIntArray("b"), param.GetUtfStringArray("p"), param.GetInt("sp"), param.GetUtfString("spM"));
			}
			break;
		}
		case "sNT": //start next turn
		{
			if(onStartNextTurn != null)
			{
				onStartNextTurn(param.GetInt("t"));
			}
			break;
		}
		case "pT":
		{
			if(onProcessTurn != null)
			{
				// Passes the arrays straight from the payload: board, move, playout, battle-off
				// and debug data under b, m, pd, bod and pdd.
				onProcessTurn(param.GetIntArray("b"), param.GetUtfStringArray("m"), param.GetUtfStringArray("pd"), param.GetUtfStringArray("bod"), param.GetUtfStringArray("pdd"));
			}
			break;
		}
		case "gO":
			if(onMultiGameOver != null)
			{
				// Maps the nine ints by key, in order, onto the MultiGameOver parameters, from old
				// and new rating through gems.
				onMultiGameOver(param.GetInt("oR"), param.GetInt("nR"), param.GetInt("nS"), param.GetInt("fP"), param.GetInt("iLR"), param.GetInt("xp"), param.GetInt("co"), param.GetInt("pM"), param.GetInt("ge"));
			}
			break;
		case "gA":
			if(onDallenexAlerts != null)
			{
				onDallenexAlerts(param.GetUtfStringArray("m"));
			}
			break;
		case "bCW":
		{
			// BATTLE_CHAMP 
			StartCoroutine(WinBC());
			break;
		}
		}
	}


	/// <summary>
	/// Records the achievement eight seconds after the command arrives. The coroutine runs on this
	/// component, so destroying or disabling the manager before then drops it.
	/// </summary>
	IEnumerator WinBC()
	{
		yield return new WaitForSeconds(8.0f);
		AchievementManager.GetInstance().RecordAchievement(AchievementType.BATTLE_CHAMP);
	}


	/// <summary>
	/// Sends the move's x and y and a direction as mD to the game room. Like the other senders, it
	/// does nothing until OnJoinRoom has stored a game room, or after a lost connection has cleared
	/// it.
	/// </summary>
	public void SendMoveData(Move move, int dir)
	{
		Debug.Log("BMSFS.SendMoveData - dir:" + dir);
		if(gameRoom != null)
		{
			ISFSObject param = new SFSObject();
			param.PutInt("x", move.x);
			param.PutInt("y", move.y);
			param.PutInt("d", dir);
			smartFox.Send(new ExtensionRequest("mD", param, gameRoom));
		}
	}

	public void SendAnimComplete()
	{
		Debug.Log("BMSFS.SendAnimComplete");
		if(gameRoom != null)
		{
			ISFSObject param = new SFSObject();
			smartFox.Send(new ExtensionRequest("aC", param, gameRoom));
		}
	}

	public void SendStartGame()
	{
		Debug.Log("BMSFS.SendStartGame");
		if(gameRoom != null)
		{
			ISFSObject param = new SFSObject();
			smartFox.Send(new ExtensionRequest("sG", param, gameRoom));
		}
	}

	public void QuitGame()
	{
		Debug.Log("BMSFS.QuitGame");
		if(gameRoom != null)
		{
			ISFSObject param = new SFSObject();
			smartFox.Send(new ExtensionRequest("qG", param, gameRoom));
		}
	}
}

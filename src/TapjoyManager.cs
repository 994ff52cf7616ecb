/*
 * Bridges the Tapjoy Android plugin and a currency server to the game's currency. Init stores the
 * game id and mode, loads or creates a persistent 64-letter user id, and registers this object for
 * plugin callbacks. In managed mode, resuming the app polls the plugin, and TapPointsAwarded
 * spends whatever balance it finds, using spendAmount to hold off a second spend until
 * TapPointsSpent arrives. Otherwise, resuming and TriggerInitial poll the server, and each
 * positive amount it reports is raised through onCurrencyEarnedEvent.
 */
using UnityEngine;
using System.Collections;

public class TapjoyManager : MonoBehaviour {
	
	public delegate void TapjoyCurrencyEarnedEvent(string currencyID, int amount);
	public static event TapjoyCurrencyEarnedEvent onCurrencyEarnedEvent;
	
	public bool isManaged = true;
	public int gameId;

	/// <summary>
	/// Holds the balance sent for spending and not yet confirmed; zero means no spend is pending.
	/// </summary>
	private int spendAmount = 0;
	private string userId = string.Empty;
	/// <summary>
	/// Set by TriggerInitial so that the first server check happens only once per instance.
	/// </summary>
	public bool hasTriggeredInitial = false;
	
	private static TapjoyManager instance;
	
	/// <summary>
	/// Auto-created instances survive scene loads, and their GameObject is named to match the
	/// callback handler that Init registers.
	/// </summary>
	public static TapjoyManager GetInstance()
	{
		if(instance == null)
		{
			GameObject instanceGO = new GameObject("TapjoyManager");
			instance = instanceGO.AddComponent<TapjoyManager>();
			DontDestroyOnLoad(instanceGO);
		}
		return instance;
	}

	// Use this for initialization
	void Awake ()
	{
		if(instance == null)
		{
			instance = this;
		}
	}

	public void Init(int gameId, bool isManaged)
	{
		this.gameId = gameId;
		this.isManaged = isManaged;
		initUserId();

		TapjoyPluginAndroid.EnableLogging(true);
		// Plugin callbacks target the GameObject named TapjoyManager, which is the name
		// GetInstance gives its object.
		TapjoyPluginAndroid.SetCallbackHandler ("TapjoyManager");
		TapjoyPluginAndroid.RequestTapjoyConnect("YOUR_TAPJOY_APP_ID", "YOUR_TAPJOY_SECRET_KEY");
		TapjoyPluginAndroid.SetUserID(userId); 
		TapjoyPluginAndroid.SetEarnedPointsNotifier();
	}

	void initUserId()
	{
		// Reuses the id stored under userId so the same user is reported across launches; only
		// when none is stored is a new one made and saved.
		userId = PlayerPrefs.GetString("userId", string.Empty);
		if(userId == string.Empty)
		{
			int idLength = 64;
			userId = string.Empty;
			for(int i=0; i<idLength; i++)
			{
				int randNumToChar = 0;
				if(Random.Range(0, 2) == 0)
				{
					// Uses the same letter scheme as GetRandomId in SmartFoxManager: int Range
					// excludes its upper bound, giving A to Y or a to y.
					randNumToChar = Random.Range(65, 90);
				}
				else
				{
					randNumToChar = Random.Range(97, 122);
				}
				
				userId += System.Convert.ToChar(randNumToChar);
			}

			PlayerPrefs.SetString("userId", userId);
		}
	}

	public void TriggerInitial()
	{
		if(!hasTriggeredInitial)
		{
			StartCoroutine(CheckForCurrencyServer());
			hasTriggeredInitial = true;
		}
	}

	public void ShowOffers()
	{
		TapjoyPluginAndroid.ShowOffers ();
	}
	
	public void ShowOffersWithCurrencyID(string currencyID, bool isSelector)
	{
		TapjoyPluginAndroid.ShowOffersWithCurrencyID (currencyID, isSelector);
	}
	
	/// <summary>
	/// Treats a points-loaded callback as a prompt to query and spend the balance.
	/// </summary>
	public void TapPointsLoaded(string message)
	{
		Debug.Log("TapPointsLoaded - " + message);
		TapPointsAwarded(string.Empty);
	}
	
	public void TapjoyConnectSuccess(string message)
	{

		Debug.Log("TapjoyConnectSuccess - " + message);
	}
	
	public void TapjoyConnectFail(string message)
	{
		Debug.Log("TapjoyConnectFail - " + message);
	}
	
	public void TapPointsLoadedError(string message)
	{
		Debug.Log("TapPointsLoadedError - " + message);
	}
	
	public void TapPointsSpent(string message)
	{
		Debug.Log("TapPointsSpent - " + message);
		spendAmount = 0;
	}
	
	public void TapPointsSpendError(string message)
	{
		Debug.Log("TapPointsSpendError - " + message);
	}
	
	/// <summary>
	/// Spends the whole queried balance at once, but only when no earlier spend is pending. For
	/// example, 40 points with spendAmount at 0 sets spendAmount to 40 and spends 40, and later
	/// awards are ignored until TapPointsSpent resets it.
	/// </summary>
	public void TapPointsAwarded(string message)
	{
		Debug.Log("TapPointsAwarded - " + message);
		int tapPoints = 0;
		tapPoints = TapjoyPluginAndroid.QueryTapPoints();
		if(tapPoints > 0 && spendAmount == 0)
		{
			spendAmount = tapPoints;
			TapjoyPluginAndroid.SpendTapPoints(tapPoints);
		}
	}

	public void CurrencyEarned(string message)
	{
		TapPointsAwarded(string.Empty);
	}

	/// <summary>
	/// Runs only on resume (isPause false), checking for currency earned while the app was in the
	/// background.
	/// </summary>
	void OnApplicationPause(bool isPause)
	{
		Debug.Log("Tapjpymanager.OnApplicationPause");
		if(!isPause)
		{
			CheckForCurrency();
		}
	}

	void CheckForCurrency()
	{
		if(isManaged)
		{
			TapjoyPluginAndroid.GetTapPoints();
		}
		else
		{
			StartCoroutine(CheckForCurrencyServer());
		}
	}
	
	IEnumerator CheckForCurrencyServer()
	{
		WWWForm form = new WWWForm();
		form.AddField("user_id", userId);
		form.AddField("game_id", this.gameId);
		WWW www = new WWW("https://www.mobile-rewards.example/mobile/currency/purchase_get2.php", form);
		yield return www;
		// Counts the request as successful when error is null or empty and the body is neither
		// none nor error.
		bool success = www.error == null || www.error.Length == 0;
		if (success && www.text != "none" && www.text != "error")
		{
			PlayerPrefs.SetInt("isCheckPurchases", 0);
			// The body holds entries separated by |, each an amount optionally followed by ^ and a
			// currency id. For example, 50^gems|10 raises (gems, 50) and then an empty currency id
			// with 10. An amount that fails to parse becomes 0, and that entry is skipped.
			string[] amounts = www.text.Split('|');
			for(int i=0; i<amounts.Length; i++)
			{
				string currencyID = string.Empty;
				int earned = 0;
				
				string[] amountData = amounts[i].Split('^');
				int.TryParse(amountData[0], out earned);
				if(amountData.Length > 1)
				{
					currencyID = amountData[1];
				}

				if(earned > 0)
				{
					OnCurrencyEarned(currencyID, earned);
				}
			}
		}
	}
	
	/// <summary>
	/// Does nothing when there are no subscribers, so a reported amount with no listener is not
	/// kept.
	/// </summary>
	void OnCurrencyEarned(string currencyID, int amount)
	{
		if(onCurrencyEarnedEvent != null)
		{
			onCurrencyEarnedEvent(currencyID, amount);
		}
	}
	
	public void RewardAction(string actionID)
	{
		TapjoyPluginAndroid.ActionComplete(actionID);
	}
}

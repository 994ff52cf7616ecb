/*
 * Lazily created singleton that survives scene loads, sets up the Chartboost Android plugin in
 * Awake, and passes More Apps and interstitial requests on to it.
 */
using UnityEngine;

public class ChartBoostManager : MonoBehaviour
{
	static ChartBoostManager instance;
	
	public static ChartBoostManager GetInstance()
	{
		if(instance == null)
		{
			GameObject go = new GameObject("ChartBoostManager");
			instance = go.AddComponent<ChartBoostManager>();
			DontDestroyOnLoad(go);
		}
		return instance;
	}
	
	void Awake()
	{
		if(instance == null)
		{
			instance = this;
		}
		// This runs on every Awake, even when another instance already exists, so each added
		// component initialises the plugin again.
		Init();
	}

	void Init()
	{
		ChartBoostAndroid.init( "YOUR_CHARTBOOST_APP_ID",  "YOUR_CHARTBOOST_APP_SIGNATURE");
	}

	public void ShowMoreApps()
	{
		ChartBoostAndroid.showMoreApps();
	}

	public void ShowInterstitial( string location)
	{
		ChartBoostAndroid.showInterstitial( location );
	}
}

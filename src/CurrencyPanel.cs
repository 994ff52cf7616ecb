/*
 * Shows the player's coin and gem totals on two labels and follows the profile's change events
 * while the panel is enabled. Start sets both labels to the current totals at once. Each change
 * handler either writes the new value directly or starts a coroutine that counts the label from
 * the old amount toward the new one. The count moves in larger jumps when far from the target and
 * slows as it nears it.
 */
using UnityEngine;
using System.Collections;

public class CurrencyPanel : MonoBehaviour {

	public UICurrencyText coinLabel;
	public UICurrencyText gemLabel;
	
	/// <summary>
	/// Holds the target and the currently shown value for the counting coroutines; each handler
	/// overwrites both before starting one.
	/// </summary>
	private int targetNewCoins;
	private int curNewCoins;
	private int targetNewGems;
	private int curNewGems;

	// Use this for initialization
	void Start () 
	{
		int coinAmount = PlayerProfile.GetInstance().coins.GetAmount();
		int gemAmount = PlayerProfile.GetInstance().gems.GetAmount();
		OnUpdateCoins(coinAmount, coinAmount, true);
		OnUpdateGems(gemAmount, gemAmount, true);
	}

	// Subscribed on every enable, as OnDisable removes the handlers.
	void OnEnable()
	{
		PlayerProfile.GetInstance().coins.onUpdateAmount += OnUpdateCoins;
		PlayerProfile.GetInstance().gems.onUpdateAmount += OnUpdateGems;
	}

	void OnDisable()
	{
		PlayerProfile.GetInstance().coins.onUpdateAmount -= OnUpdateCoins;
		PlayerProfile.GetInstance().gems.onUpdateAmount -= OnUpdateGems;
	}

	void TestUpdate()
	{
		OnUpdateGems(PlayerProfile.GetInstance().coins.GetAmount(), Random.Range(0, 99999), true);
		OnUpdateCoins(PlayerProfile.GetInstance().coins.GetAmount(), Random.Range(0, 99999), true);
	}

	/// <summary>
	/// Shows the new value directly when the change is instant or the amount is unchanged;
	/// otherwise the label counts from oldAmount toward newAmount.
	/// </summary>
	void OnUpdateCoins(int oldAmount, int newAmount, bool isInstant)
	{
		curNewCoins = oldAmount;
		targetNewCoins = newAmount;
		if(oldAmount == newAmount || isInstant)
		{
			coinLabel.UpdateValue(newAmount);
		}
		else
		{
			StartCoroutine(UpdatingCoins());
		}
	}

	void OnUpdateGems(int oldAmount, int newAmount, bool isInstant)
	{
		curNewGems = oldAmount;
		targetNewGems = newAmount;
		if(oldAmount == newAmount || isInstant)
		{
			gemLabel.UpdateValue(newAmount);
		}
		else
		{
			StartCoroutine(UpdatingGems());
		}
	}
	
	/// <summary>
	/// Steps by 13 while 100 or more away, by 7 under 100, by 3 under 50 and by 1 under 10. Each
	/// step is smaller than the remaining distance, so the count lands on the target without
	/// overshooting. From 0 to 120 the label reads 13 and 26, climbs by 7 to 75, by 3 to 111, then
	/// by 1. Each step waits 0.06 s, plus (10 - diff) / 60 in the last stretch: 4 below target adds
	/// 0.1 s.
	/// </summary>
	IEnumerator UpdatingCoins()
	{
		while(curNewCoins != targetNewCoins)
		{
			int diff = targetNewCoins - curNewCoins;
			int dir = (diff > 0) ? 1 : -1;
			float extraTime = 0.0f;
			if(diff * dir < 10)
			{
				curNewCoins += 1 * dir;
				extraTime = (10.0f - diff)/60.0f;
			}
			else if(diff * dir < 50)
			{
				curNewCoins += 3 * dir;
			}
			else if(diff * dir < 100)
			{
				curNewCoins += 7 * dir;
			}
			else
			{
				curNewCoins += 13 * dir;
			}
			
			coinLabel.UpdateValue(curNewCoins);
			
			yield return new WaitForSeconds(0.06f + extraTime);
		}
	}
	
	/// <summary>
	/// Mirrors UpdatingCoins for the gem label, with the same steps and delays.
	/// </summary>
	IEnumerator UpdatingGems()
	{
		while(curNewGems != targetNewGems)
		{
			int diff = targetNewGems - curNewGems;
			int dir = (diff > 0) ? 1 : -1;
			float extraTime = 0.0f;
			if(diff * dir < 10)
			{
				curNewGems += 1 * dir;
				extraTime = (10.0f - diff)/60.0f;
			}
			else if(diff * dir < 50)
			{
				curNewGems += 3 * dir;
			}
			else if(diff * dir < 100)
			{
				curNewGems += 7 * dir;
			}
			else
			{
				curNewGems += 13 * dir;
			}
			
			gemLabel.UpdateValue(curNewGems);
			
			yield return new WaitForSeconds(0.06f + extraTime);
		}
	}
}

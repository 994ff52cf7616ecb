/*
 * Checks that coins added and saved to PlayerPrefs come back unchanged after a restart that keeps
 * the saved prefs.
 */
using UnityEngine;
using Xunit;

public class CurrencyTests : GameTest
{
	[Fact]
	public void AmountIsStoredAndReadBackAfterARestart ()
	{
		Currency coins = PlayerProfile.GetInstance ().coins;
		int amount = coins.GetAmount () + 25;
		coins.AddAmount (25);
		PlayerPrefs.Save ();

		Restart (true);
		Assert.Equal (amount, PlayerProfile.GetInstance ().coins.GetAmount ());
	}
}

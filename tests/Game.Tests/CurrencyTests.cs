using UnityEngine;
using Xunit;

public class CurrencyTests : GameTest
{
	[Fact]
	public void AmountIsStoredAndReadBackAfterARestart ()
	{
		Currency coins = new Currency (50) { dataId = 1 };
		Assert.Equal (50, coins.GetAmount ());
		coins.AddAmount (25);
		PlayerPrefs.Save ();

		Engine.Reset (true);
		Assert.Equal (75, new Currency (50) { dataId = 1 }.GetAmount ());
	}

	[Fact]
	public void SpendIsRefusedWhenShortUnlessForced ()
	{
		Currency gems = new Currency (10) { dataId = 2 };
		gems.GetAmount ();
		Assert.False (gems.SpendAmount (11));
		Assert.Equal (10, gems.GetAmount ());
		Assert.True (gems.SpendAmount (15, true));
		Assert.Equal (0, gems.GetAmount ());
	}
}

/*
 * Maps each purchasable item in the IAP enum to a store product id and to the quantity it grants;
 * purchase buttons and the purchase-success handler both look items up through these methods.
 */
using UnityEngine;
using System;

public static class IAPManager {
	public enum IAP
	{
		NONE = 0,
		SMALL_GEMS = 25,
		MEDIUM_GEMS = 100,
		LARGE_GEMS = 200,
		HUGE_GEMS = 500,
		SMALL_ENERGY = 501,
		MEDIUM_ENERGY = 502,
		INFINITE_ENERGY = 503
	}
	
	public static string[] GetIAPList()
	{
		// Sized to every enum value except NONE, which has no id; with the eight values shown this
		// gives seven slots, filled in Enum.GetValues order.
		string[] result = new string[Enum.GetValues(typeof(IAP)).Length-1];
		int i = 0;
		foreach (IAP type in Enum.GetValues(typeof(IAP))) 
		{
			if (type != IAP.NONE) 
			{
				result[i++] = GetIAP(type);
			}
		}
		return result;
	}
	
	public static int GetIAPAmount(IAP type) 
	{
		// Gem items grant the same number as their enum value, but energy items do not, so
		// SMALL_ENERGY (501) grants 10; NONE or any other unlisted value returns 0.
		int amount = 0;
		if (type == IAP.SMALL_GEMS) {
			amount = 25;
		} else if (type == IAP.MEDIUM_GEMS) {
			amount = 100;
		} else if (type == IAP.LARGE_GEMS) {
			amount = 200;
		} else if (type == IAP.HUGE_GEMS) {
			amount = 500;
		} else if (type == IAP.SMALL_ENERGY) {
			amount = 10;	
		} else if (type == IAP.MEDIUM_ENERGY) {
			amount = 100;	
		} else if (type == IAP.INFINITE_ENERGY) {
			amount = 999999;	
		}
		return amount;
	}
	
	public static string GetIAP(IAP type) 
	{
		string id = string.Empty;
		if (type == IAP.SMALL_GEMS) {
			id = "com.renrorel.battlemonkeys.gems1";
		} else if (type == IAP.MEDIUM_GEMS) {
			id = "com.renrorel.battlemonkeys.gems2";
		} else if (type == IAP.LARGE_GEMS) {
			id = "com.renrorel.battlemonkeys.gems3a";
		} else if (type == IAP.HUGE_GEMS) {
			id = "com.renrorel.battlemonkeys.gems4";
		} else if (type == IAP.SMALL_ENERGY) {
			id = "com.renrorel.battlemonkeys.energy1";	
		} else if (type == IAP.MEDIUM_ENERGY) {
			id = "com.renrorel.battlemonkeys.energy2";	
		} else if (type == IAP.INFINITE_ENERGY) {
			id = "com.renrorel.battlemonkeys.energy999";	
		}
		return id;
	}
}

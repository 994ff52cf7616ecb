/*
 * Keeps the fixed list of loading tips and picks one at random.
 */
using UnityEngine;

public class Tips{

	public static string[] tipList = {
		"1|Jump below the weapon you want!",
		"2|Deal double damage with berserker!",
		"3|Protect yourself with a Shield!",
		"4|Meteors target who has done most damage to you!",
		"5|Get up close and personal with the Mace!",
		"6|Vanish to avoid some attacks!",
		"7|Poison someone to cause damage over several turns!",
		"8|Use the Zoom button for easier selection!",
		"9|Play with Dallenex and earn double coins!",
		"10|Play with Dallenex and earn double coins!",
		"11|All characters except Monkey have a special move!",
		"12|Dress up your monkey using the Customise button!"};

	/// <summary>
	/// Int Range excludes the upper bound, giving indices 0 to 11 with equal odds. Entries 9 and 10
	/// share their text, so that text comes up 2 times in 12.
	/// </summary>
	public static string GetRandomTip()
	{
		return tipList[Random.Range(0, tipList.Length)];
	}
}

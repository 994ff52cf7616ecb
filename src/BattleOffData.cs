/*
 * Plain data holder pairing a player with a position and a roll.
 */
using UnityEngine;

public class BattleOffData
{
	public GamePlayer player;
	public int pos;
	public int roll;
}

/*
 * Pairs an AI setting with four coin rewards and four XP rewards.
 */
using System;
using UnityEngine;

[Serializable]
public class AILevel
{
	public AIIntelligence ai;
	public int[] coinRewards = new int[4];
	public int[] xpRewards = new int[4];
}

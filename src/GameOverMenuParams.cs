/*
 * Carries a finished match's result to the game-over window: mode, one-based finishing position,
 * rewards to credit, ratings and streak.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

[Serializable]
public class GameOverMenuParams : Window2Params
{
	public GameMode gameMode;

	public int pos;

	public int coins;

	public int gems;

	public int energy;

	public int oldRating;

	public int newRating;

	public int streak;

	public int xp;
	
	public Texture2D monkeyTexture;

	public int pointsMultiplier;
}

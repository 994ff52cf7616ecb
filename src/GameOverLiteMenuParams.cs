/*
 * Values passed when opening a window: mode, position, texture, points multiplier.
 */
using UnityEngine;

public class GameOverLiteMenuParams : Window2Params {
	public GameMode gameMode;
	public int pos;
	public Texture2D monkeyTexture;
	public int pointsMultiplier;
}

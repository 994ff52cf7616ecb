/*
 * Holds static app-wide state: game mode (LOCAL by default), AI level, start-window override and
 * queued alert strings.
 */
using UnityEngine;
using System.Collections.Generic;
public class GameModeSettings 
{
	public static GameMode mode = GameMode.LOCAL;
	public static AILevel currentAILevel;
	public static string overrideStartWindow = string.Empty;
	
	public static List<string> queuedGamenetAlerts = new List<string>();
}

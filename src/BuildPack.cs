/*
 * Serializable build configuration. It holds the game name, version strings, bundle number,
 * suffixes, a project key and one settings object per external service; the texture list is hidden
 * in the inspector.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class BuildPack
{
	public string	gameName;
	public string	name;
	public string	version;
	
	public int	bundleVersion;
	
	public string	ipaSuffix;
	public string	leaderBoardSuffix;
	
	public string	projectKey;
	
	
	
	public PlayhavenSettings	playhaven;
	public UrbanAirShipSettings	urbanAirship;
	public TapJoySettings		tapJoy;
	public FAADSettings			faad;
	
	public ChartboostSettings	chartboost;
	public FacebookSettings		facebook;
	public GamenetSettings		gamenet;
	
	[HideInInspector]
	public List<TextureSetting>	textures;
}

/*
 * Bool setting stored in PlayerPrefs as 1 or 0 under "GameSettings_" plus the name, so "sound"
 * becomes key "GameSettings_sound".
 */
using UnityEngine;

public class DefaultedPlayerPrefBool 
{
	public string name;
	public bool defaultValue;
	
	public DefaultedPlayerPrefBool(string name, bool defaultValue)
		{
		this.name = name;
		this.defaultValue = defaultValue;
		}
	
	public bool current 
		{
		// Only a stored 1 reads as true; a missing key falls back to defaultValue encoded the same
		// way.
		get{ return PlayerPrefs.GetInt("GameSettings_" + name, (defaultValue ? 1 : 0)) == 1; }
		set{ PlayerPrefs.SetInt("GameSettings_" + name, ( value ? 1 : 0 )); }
		}

	public static implicit operator bool(DefaultedPlayerPrefBool d)
		{
		return d.current;
		}

	public static implicit operator string( DefaultedPlayerPrefBool d )
		{
		return d.current.ToString();
		}
}

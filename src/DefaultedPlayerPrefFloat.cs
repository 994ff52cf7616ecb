/*
 * Float setting kept in PlayerPrefs under "GameSettings_" plus the name, returning defaultValue
 * until a value has been stored under that key.
 */
using UnityEngine;

public class DefaultedPlayerPrefFloat 
{
	public string name;
	public float defaultValue;
	
	public DefaultedPlayerPrefFloat(string name, float defaultValue)
		{
		this.name = name;
		this.defaultValue = defaultValue;
		}
	
	public float current 
		{
		get { return PlayerPrefs.GetFloat( "GameSettings_" + name, defaultValue ); }
		set { PlayerPrefs.SetFloat( "GameSettings_" + name, value ); }
		}

	public static implicit operator float(DefaultedPlayerPrefFloat d)
		{
		return d.current;
		}

	public static implicit operator string( DefaultedPlayerPrefFloat d )
		{
		return d.current.ToString();
		}
}

/*
 * Wraps one integer in Unity PlayerPrefs under the key "GameSettings_" plus name, and reads
 * defaultValue until a value has been stored. Nothing is cached, so every read and write goes
 * straight to PlayerPrefs.
 */
using UnityEngine;

public class DefaultedPlayerPrefInt{
	
	public string name;				
	public int defaultValue;		
							
	public DefaultedPlayerPrefInt(string name, int defaultValue) {
		this.name = name;
		this.defaultValue = defaultValue;
	}
	
	public int current {
		get{
			return PlayerPrefs.GetInt("GameSettings_"+name,defaultValue);
		}
		set{
			PlayerPrefs.SetInt("GameSettings_"+name,value);
		}
	}
	
	/// <summary>
	/// Writes the sum back to PlayerPrefs and returns the same instance. For example, a stored 3
	/// plus 2 stores 5.
	/// </summary>
	public static DefaultedPlayerPrefInt operator +(DefaultedPlayerPrefInt c1, int c2){
		c1.current += c2;
		return c1;
	}
	
	public static DefaultedPlayerPrefInt operator -(DefaultedPlayerPrefInt c1, int c2){
		c1.current -= c2;
		return c1;
	}
	
	public static implicit operator int(DefaultedPlayerPrefInt d){
		return d.current;
	}
	
	public static implicit operator string(DefaultedPlayerPrefInt d){
		return d.current.ToString();
	}
}

/*
 * String counterpart of DefaultedPlayerPrefInt: current reads PlayerPrefs key "GameSettings_" plus
 * name and falls back to defaultValue, and the implicit string conversion returns that value.
 */
using UnityEngine;

public class DefaultedPlayerPrefString{
	
	public string name;				
	public string defaultValue;		
							
	public DefaultedPlayerPrefString(string name, string defaultValue) {
		this.name = name;
		this.defaultValue = defaultValue;
	}
	
	public string current {
		get{
			return PlayerPrefs.GetString("GameSettings_"+name,defaultValue);
		}
		set{
			PlayerPrefs.SetString("GameSettings_"+name,value);
		}
	}

	public static implicit operator string(DefaultedPlayerPrefString d){
		return d.current;
	}
}

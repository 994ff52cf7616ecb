/*
 * Finds a tracking definition by name in the list stored under "tracking" and copies the first
 * match into definition. If there is no list or no match, it returns false and leaves definition
 * untouched.
 */
using UnityEngine;
using System.Collections.Generic;

public static class GameSettingsDefinitionTrackingExtension {
	
	public static bool GetRawplotItem(this GameSettingsDefinition settings, ref RawplotItem definition, string name){
		
		var trackingList = new List<RawplotItemDefinition>();
		
		if(!settings.data.Get<RawplotItemDefinition>("tracking", ref trackingList)){
			return false;
		}
		
		foreach (var i in trackingList) {
			if (i.name == name) {
				definition = i;
				return true;
			}
		}
		return false;
		
	}
	
}

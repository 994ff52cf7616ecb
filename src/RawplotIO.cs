using UnityEngine;


/// <summary>
/// Sends a view event at Init and again every time SessionHandler starts a new session.
/// </summary>
public class RawplotIO : StaticScript {
	
	void OnEnable() {	
		SessionHandler.Init();
		SessionHandler.onNewSession += OnFocus;
	}
	
	void OnDisable() {	
		SessionHandler.onNewSession -= OnFocus;
	}
	
	public void OnFocus() {
		GeekLog.Log<RawplotIO>("RawplotIO - TrackView");
		var item = new RawplotItem();
		// Both settings are DefaultInt; each cast looks its value up in the settings definition.
		item.campaignID = (int)GameSettings.instance.definition.rawplotCampaignID;
		item.interactionID = (int)GameSettings.instance.definition.rawplotViewInteractionID;
		
		Rawplot.Track(item);
	}
}

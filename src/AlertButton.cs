/*
 * One response button of an alert, read from JSON. Alerts.CloseAlert matches the clicked text
 * against text. It then sends tracking and runs each valid action, and voidAlert stops the alert
 * for good.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AlertButton : IJSONEntity {
    
    public string text = string.Empty;
    public List<RemoteAction> actions = new List<RemoteAction>();
    public RawplotItem tracking = new RawplotItem();
	public bool voidAlert = false;
    public void PopulateFromJSON(JSONWrapper json) {
        json.Get("text",ref this.text);
        json.Get<RemoteAction>("actions",ref this.actions);
        json.Get<RawplotItem>("tracking",ref this.tracking);
		json.Get("voidAlert",ref this.voidAlert);
    }
}

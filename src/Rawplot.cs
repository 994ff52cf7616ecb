/*
 * Sends tracking events as HTTP GET requests. Init creates one RawplotIO host object that runs the
 * request coroutines and immediately reports a view. Track checks the item, network reachability
 * and the rawplotEnabled setting, then builds a URL from the item's IDs, the session and user IDs,
 * nine template-expanded parameters and a persisted interaction counter. FindAndTrack first looks
 * the item up by name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Rawplot {
    static RawplotIO io = null;

	public static string sessionID {
		get{
			return SessionHandler.sessionId;
		}
	}
	public static string userID {
		get{
			return SessionHandler.clientId;
		}
	}
	private static int interactionCount {
		get {
			return PlayerPrefs.GetInt("Rawplot_interactionCount",0);
		}
		set {
			PlayerPrefs.SetInt("Rawplot_interactionCount",value);
		}
	}

	public static void Init() {
		if (io == null) {
			io = new GameObject("RawplotIO").AddComponent<RawplotIO>();
			// io is assigned before OnFocus runs, so the Track call OnFocus makes reaches Init
			// again without creating a second host.
			io.OnFocus();
		}
	}
	
	public static void FindAndTrack (string definitionName) {
		var item = new RawplotItem();
		if (GameSettings.instance.definition.GetRawplotItem(ref item, definitionName)) {
			Track(item);
		}
	}

	public static void Track(RawplotItem item) {
		Init();
		GeekLog.Log<Rawplot>("Track( "+item.interactionID+" )");
		if (!item.IsValid()) {
			return;
		}
		// Invalid items, being offline, or tracking being disabled in settings all drop the event
		// silently.
		if (Application.internetReachability != NetworkReachability.NotReachable && GameSettings.instance.definition.rawplotEnabled) {
			io.StartCoroutine(AysncTrack(item));
		}
	}

	static IEnumerator AysncTrack(RawplotItem item) {
		// Each parameter first has its templates expanded by ReflectiveStrings.GetValue. EscapeURL
		// encodes spaces as '+', which is then rewritten to %20. px10 sends the stored counter
		// before incrementing it: the first request sends 0 and stores 1.
		string url =
			(item.url == string.Empty ? "http://www.rawplot.com/raw/plot.txt" : item.url)+
				"?ca="+item.campaignID+
				"&in="+item.interactionID+
				"&us="+userID+
				"&se="+sessionID+
				"&so="+0+
				"&px1="+WWW.EscapeURL(ReflectiveStrings.GetValue(item.stringParamOne)).Replace("+","%20")+
				"&px2="+WWW.EscapeURL(ReflectiveStrings.GetValue(item.stringParamTwo)).Replace("+","%20")+
				"&px3="+WWW.EscapeURL(ReflectiveStrings.GetValue(item.stringParamThree)).Replace("+","%20")+
				"&px4="+WWW.EscapeURL(ReflectiveStrings.GetValue(item.stringParamFour)).Replace("+","%20")+
				"&px5="+WWW.EscapeURL(ReflectiveStrings.GetValue(item.stringParamFive)).Replace("+","%20")+
				"&px6="+WWW.EscapeURL(ReflectiveStrings.GetValue(item.intParamOne)).Replace("+","%20")+
				"&px7="+WWW.EscapeURL(ReflectiveStrings.GetValue(item.intParamTwo)).Replace("+","%20")+
				"&px8="+WWW.EscapeURL(ReflectiveStrings.GetValue(item.intParamThree)).Replace("+","%20")+
				"&px9="+WWW.EscapeURL(ReflectiveStrings.GetValue(item.intParamFour)).Replace("+","%20")+
				"&px10="+interactionCount++ +
				"&r=&h=";

		GeekLog.Log<Rawplot>("Rawplot.AysncTrack( "+url+" )");
		WWW www = new WWW(url);
		yield return www;
	}
}

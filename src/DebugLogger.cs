/*
 * Persistent singleton that keeps timestamped messages in memory and, on Submit, posts them as a
 * form along with platform and device details. Each entry is written as time:message followed by a
 * comma. Nothing here clears the list, so every submission resends everything logged since
 * startup.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class DebugLogger : MonoBehaviour
{
	static DebugLogger instance;
	
	public List<DebugLog> logs = new List<DebugLog>();
	
	public static DebugLogger GetInstance()
	{
		if(instance == null)
		{
			GameObject go = new GameObject("DebugLogger");
			instance = go.AddComponent<DebugLogger>();
			DontDestroyOnLoad(go);
		}
		return instance;
	}
	
	void Awake()
	{
		if(instance == null)
		{
			instance = this;
		}
	}
	
	public void LogEvent(string message)
	{
		// This writes to the singleton's list, so every component shares one log.
		instance.logs.Add( new DebugLog( ) { message = message, time = Time.realtimeSinceStartup });
	}
	
	string GetOutput()
	{
		string ret = string.Empty;
		foreach(DebugLog log in logs)
		{
			ret += log.time + ":" +log.message + ",";
		}
		return ret;
	}
	
	public void Submit()
	{
		StartCoroutine( SubmitForm() );
	}
	
	IEnumerator SubmitForm()
	{
		WWWForm form = new WWWForm();
		form.AddField("log", GetOutput() );
		form.AddField("info", Application.platform + "|" + SystemInfo.deviceType + "|" + SystemInfo.deviceName + "|" + SystemInfo.deviceModel);
		WWW logReq = new WWW( "http://www.debuglogs.example/mobile/debug/submit.php", form );
		yield return logReq;
	}
}

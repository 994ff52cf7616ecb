/*
 * While enabled, listens for remote actions and opens "web" payloads in an in-app web view titled
 * with the game name, or "external" payloads in the system browser; other types are ignored.
 */
using UnityEngine;

public class DefaultURLRemoteActionHandler : StaticScript
{
	void OnEnable()
	{
		RemoteActionManager.onRemoteAction += HandleRemoteActionManageronRemoteAction;	
	}
	
	void HandleRemoteActionManageronRemoteAction (RemoteAction action)
	{
		if( action.type == "web" )
		{
			EtceteraAndroid.showWebView( GameSettings.instance.buildSettings.gameName, action.payload );
		}
		else if( action.type == "external" )
		{
			Application.OpenURL( action.payload );	
		}
	}

	void OnDisable()
	{
		RemoteActionManager.onRemoteAction -= HandleRemoteActionManageronRemoteAction;		
	}
}

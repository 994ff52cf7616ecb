/*
 * Defines a remote action, a type and payload read from JSON, and a static event that forwards
 * non-null actions to every subscriber, such as the URL handler.
 */
using UnityEngine;
using System;

[Serializable]
public class RemoteAction : IJSONEntity
{
	public string type = string.Empty;
	public string payload = string.Empty;

	public override string ToString()
	{
		return "[RemoteAction( type=" + type + ", payload=" + payload + ")]";
	}

	public bool IsValid()
	{
		// Both fields start empty, so an action is valid only after JSON supplies both type and
		// payload.
		return ( type.Length > 0 && payload.Length > 0 );
	}

	public void PopulateFromJSON (JSONWrapper json)
	{
		// Keys missing from the JSON leave the matching field at its current value.
		json.Get( "type", ref type );
		json.Get( "payload", ref payload );
	}
}

public class RemoteActionManager 
{
	public delegate void RemoteActionEvent( RemoteAction action );
	public static event RemoteActionEvent onRemoteAction;

	public static void HandleRemoteAction( RemoteAction action )
	{
		// Null actions are dropped before logging, so subscribers never receive null.
		if( null == action ) return;
		GeekLog.Log<RemoteActionManager>( "HandleRemoteAction( " + action + " )" );
		RaiseRemoteAction( action );
	}

	static void RaiseRemoteAction( RemoteAction action )
	{
		if( null != onRemoteAction ) onRemoteAction( action );
	}
}

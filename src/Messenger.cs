using System;
using System.Collections.Generic;
using UnityEngine;


/*
 * Internal class to manage the callback delegates
*/
internal static class MessengerInternal {
   
	/// <summary>
	/// This single table is shared by every Messenger arity. A message type must always be used
	/// with one delegate signature, or the cast in addListener throws InvalidCastException.
	/// </summary>
	public static Dictionary<GameMessageType, Delegate> eventTable = new Dictionary<GameMessageType, Delegate>();
	
	/// <summary>
	/// Guarantees the key exists, holding null, so the indexer read in addListener cannot throw
	/// KeyNotFoundException.
	/// </summary>
	public static void onAddListener(GameMessageType messageType, Delegate listenerBeingAdded ) {

        if (!eventTable.ContainsKey(messageType))
		{
			eventTable.Add(messageType, null );
		}
		
	}
	
    /// <summary>
    /// The key must exist. Once the last handler is subtracted the delegate becomes null, and the
    /// entry is dropped.
    /// </summary>
    public static void onRemoveListener(GameMessageType messageType)
    {

        if (eventTable[messageType] == null)
		{
			eventTable.Remove(messageType);
		}
	}
}

public static class Messenger {
	
	// Reference the static callback list in MessengerInternal - we do this so that we can have separately
	// typed Messenger classes (Messenger<T>, Messenger<T,U>, etc.) but still have a single repository for
	// all the listeners
	static Dictionary<GameMessageType, Delegate> eventTable = MessengerInternal.eventTable;
	
	//no parameters
	public static void addListener(GameMessageType messageType, OnMessageDelegate handler) {
		MessengerInternal.onAddListener(messageType, handler);
        // Casting null gives null, and null + handler gives handler. Adding the same handler twice
        // makes it run twice per post.
        eventTable[messageType] = (OnMessageDelegate)eventTable[messageType] + handler;
    }
	
	//no parameters
    public static void removeListener(GameMessageType messageType, OnMessageDelegate handler)
    {
        if (eventTable.ContainsKey(messageType)) {
            // Removes the last added occurrence of handler. Removing a handler that was never
            // added leaves the delegate unchanged.
            eventTable[messageType] = (OnMessageDelegate)eventTable[messageType] - handler;
			MessengerInternal.onRemoveListener(messageType);
		}
		
	}

    public static void postMessage(GameMessageType messageType)
    {
        Delegate d;
		// Posting with no listeners does nothing.
		if( eventTable.TryGetValue( messageType, out d ) )
		{
			// The as-cast yields null when the stored delegate has a different signature, so a
			// post with the wrong arity is ignored.
			OnMessageDelegate callback = d as OnMessageDelegate;
			
			if( callback != null )
			{
				// Handlers run synchronously in the order they were added. An exception in one
				// stops the rest.
				callback();	
			}
		}
	}
}


public static class Messenger<T>
{
    // Reference the static callback list in MessengerInternal - we do this so that we can have separately
    // typed Messenger classes (Messenger<T>, Messenger<T,U>, etc.) but still have a single repository for
    // all the listeners
    static Dictionary<GameMessageType, Delegate> eventTable = MessengerInternal.eventTable;

    //single param
    public static void addListener(GameMessageType messageType, OnMessageDelegate<T> handler)
    {
        MessengerInternal.onAddListener(messageType, handler);
        eventTable[messageType] = (OnMessageDelegate<T>)eventTable[messageType] + handler;
    }
	
	//single param
    public static void removeListener(GameMessageType messageType, OnMessageDelegate<T> handler)
    {
        if (eventTable.ContainsKey(messageType))
        {
            eventTable[messageType] = (OnMessageDelegate<T>)eventTable[messageType] - handler;
			MessengerInternal.onRemoveListener(messageType);
		}
		
	}
	
	public static void postMessage(GameMessageType messageType, T arg1 )
    {
        Delegate d;
		if( eventTable.TryGetValue( messageType, out d ) )
		{
			OnMessageDelegate<T> callback = d as OnMessageDelegate<T>;
			
			if( callback != null )
			{
				callback( arg1 );	
			}
		}
	}
}


public static class Messenger<T,U>
{
    // Reference the static callback list in MessengerInternal - we do this so that we can have separately
    // typed Messenger classes (Messenger<T>, Messenger<T,U>, etc.) but still have a single repository for
    // all the listeners
    static Dictionary<GameMessageType, Delegate> eventTable = MessengerInternal.eventTable;

    //two params
    public static void addListener(GameMessageType messageType, OnMessageDelegate<T,U> handler)
    {
        MessengerInternal.onAddListener(messageType, handler);
        eventTable[messageType] = (OnMessageDelegate<T, U>)eventTable[messageType] + handler;
    }
	
    //two params
    public static void removeListener(GameMessageType messageType, OnMessageDelegate<T, U> handler)
    {
        if (eventTable.ContainsKey(messageType))
        {
            eventTable[messageType] = (OnMessageDelegate<T, U>)eventTable[messageType] - handler;
			MessengerInternal.onRemoveListener(messageType);
		}
		
	}
	
	public static void postMessage(GameMessageType messageType, T arg1, U arg2 )
    {
        Delegate d;
		if( eventTable.TryGetValue( messageType, out d ) )
		{
			OnMessageDelegate<T,U> callback = d as OnMessageDelegate<T,U>;
			
			if( callback != null )
			{
				callback( arg1, arg2 );	
			}
		}

	}
}

// Stand-in for the SmartFoxServer 2X client (Sfs2X.SmartFox), written from the game's callers
// (SmartFoxManager, BMSmartFoxManager). There are no sockets: a connection to this machine
// reaches the in-process GameServer stand-in; any other address fails to connect. Events are
// queued and handed to the listeners only in ProcessEvents, on the game's own frame.
using System;
using System.Collections.Generic;
using System.Net;
using Sfs2X.Core;

namespace Sfs2X
{
	public class SmartFox
	{
		readonly Dictionary<string, Action<BaseEvent>> listeners = new Dictionary<string, Action<BaseEvent>> ();
		readonly Queue<BaseEvent> events = new Queue<BaseEvent> ();
		GameServer server;

		public SmartFox (bool debug) {}

		public bool IsConnected { get { return server != null; } }

		public void Connect (string host, int port)
		{
			IPAddress address;
			bool local = host == "localhost" || (IPAddress.TryParse (host, out address) && IPAddress.IsLoopback (address));
			if (local) server = new GameServer (this);
			Dispatch (SFSEvent.CONNECTION, "success", local, "errorMessage", local ? "" : "No server answers at " + host + ":" + port);
		}

		public void Disconnect ()
		{
			if (server == null) return;
			server = null;
			Dispatch (SFSEvent.CONNECTION_LOST, "reason", "manual");
		}

		/// <summary>Hands a LoginRequest or ExtensionRequest to the server; dropped when not connected.</summary>
		public void Send (object request)
		{
			if (server != null) server.Receive (request);
		}

		/// <summary>Delivers the events queued before this call; those they cause wait for the next call.</summary>
		public void ProcessEvents ()
		{
			if (server != null) server.Update ();
			for (int n = events.Count; n > 0; n--) {
				BaseEvent evt = events.Dequeue ();
				Action<BaseEvent> listener;
				if (listeners.TryGetValue (evt.Type, out listener)) listener (evt);
			}
		}

		public void AddEventListener (string type, Action<BaseEvent> listener)
		{
			Action<BaseEvent> old;
			listeners.TryGetValue (type, out old);
			listeners [type] = old + listener;
		}

		public void RemoveAllEventListeners ()
		{
			listeners.Clear ();
		}

		/// <summary>Queues an event of the given type with its params as key, value pairs.</summary>
		internal void Dispatch (string type, params object[] keyValues)
		{
			Dictionary<string, object> p = new Dictionary<string, object> ();
			for (int i = 0; i < keyValues.Length; i += 2) p [(string)keyValues [i]] = keyValues [i + 1];
			events.Enqueue (new SFSEvent (type, p));
		}
	}
}

// Stand-in for the SmartFoxServer 2X client's events (Sfs2X.Core): the event names the game
// listens to and the params dictionary it reads.
using System.Collections.Generic;

namespace Sfs2X.Core
{
	public class BaseEvent
	{
		public readonly string Type;
		public readonly Dictionary<string, object> Params;

		public BaseEvent (string type, Dictionary<string, object> args)
		{
			Type = type;
			Params = args;
		}
	}

	public class SFSEvent : BaseEvent
	{
		public const string CONNECTION = "connection";
		public const string CONNECTION_LOST = "connectionLost";
		public const string LOGIN = "login";
		public const string LOGIN_ERROR = "loginError";
		public const string EXTENSION_RESPONSE = "extensionResponse";
		public const string ROOM_JOIN = "roomJoin";

		public SFSEvent (string type, Dictionary<string, object> args) : base (type, args) {}
	}
}

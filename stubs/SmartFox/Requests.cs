// Stand-in for the SmartFoxServer 2X client's requests (Sfs2X.Requests): the zone login and the
// game's extension commands, as SmartFox.Send hands them to the server.
using Sfs2X.Entities;
using Sfs2X.Entities.Data;

namespace Sfs2X.Requests
{
	public class LoginRequest
	{
		internal readonly string userName;
		internal readonly ISFSObject parameters;

		public LoginRequest (string userName, string password, string zoneName, ISFSObject parameters)
		{
			this.userName = userName;
			this.parameters = parameters;
		}
	}

	public class ExtensionRequest
	{
		internal readonly string command;
		internal readonly ISFSObject parameters;

		public ExtensionRequest (string command, ISFSObject parameters, Room room)
		{
			this.command = command;
			this.parameters = parameters;
		}
	}
}

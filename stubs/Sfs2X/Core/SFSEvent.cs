// Stand-in for the SmartFoxServer 2X client library (Sfs2X.Core.SFSEvent): the event names that the game
// listens to, and the event class that SmartFox.ProcessEvents hands to listeners.
using System.Collections;

namespace Sfs2X.Core
{
	public class SFSEvent : BaseEvent
	{
		public const string CONNECTION = "connection";
		public const string CONNECTION_LOST = "connectionLost";
		public const string LOGIN = "login";
		public const string LOGIN_ERROR = "loginError";
		public const string ROOM_JOIN = "roomJoin";
		public const string ROOM_JOIN_ERROR = "roomJoinError";
		public const string UDP_INIT = "udpInit";
		public const string EXTENSION_RESPONSE = "extensionResponse";
		public const string USER_VARIABLES_UPDATE = "userVariablesUpdate";

		public SFSEvent(string type, Hashtable args) : base(type, args) { }
	}
}

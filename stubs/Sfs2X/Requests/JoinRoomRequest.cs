// Stand-in for the SmartFoxServer 2X client library (Sfs2X.Requests.JoinRoomRequest): joins a room by name.
// Answered by SFSEvent.ROOM_JOIN or ROOM_JOIN_ERROR.
using System.Text.Json.Nodes;

namespace Sfs2X.Requests
{
	public class JoinRoomRequest : IRequest
	{
		readonly string m_roomName;

		public JoinRoomRequest(string roomName)
		{
			m_roomName = roomName;
		}

		public JsonObject ToWire()
		{
			return new JsonObject { ["op"] = "join", ["room"] = m_roomName };
		}
	}
}

// Stand-in for the SmartFoxServer 2X client library (Sfs2X.Requests.LoginRequest): logs into a zone; an empty
// user name asks the server for a guest name. Answered by SFSEvent.LOGIN or LOGIN_ERROR.
using System.Text.Json.Nodes;

namespace Sfs2X.Requests
{
	public class LoginRequest : IRequest
	{
		readonly string m_userName;
		readonly string m_password;
		readonly string m_zoneName;

		public LoginRequest(string userName, string password, string zoneName)
		{
			m_userName = userName;
			m_password = password;
			m_zoneName = zoneName;
		}

		public JsonObject ToWire()
		{
			return new JsonObject { ["op"] = "login", ["user"] = m_userName ?? "", ["pass"] = m_password ?? "", ["zone"] = m_zoneName ?? "" };
		}
	}
}

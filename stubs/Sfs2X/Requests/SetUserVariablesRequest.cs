// Stand-in for the SmartFoxServer 2X client library (Sfs2X.Requests.SetUserVariablesRequest): sets variables on
// the own user; the others in its rooms get SFSEvent.USER_VARIABLES_UPDATE (Params "user", "changedVars").
using System.Collections.Generic;
using System.Text.Json.Nodes;
using Sfs2X.Entities.Variables;
using Sfs2X.Util;

namespace Sfs2X.Requests
{
	public class SetUserVariablesRequest : IRequest
	{
		readonly List<UserVariable> m_userVariables;

		public SetUserVariablesRequest(List<UserVariable> userVariables)
		{
			m_userVariables = new List<UserVariable>(userVariables);
		}

		public JsonObject ToWire()
		{
			JsonObject vars = new JsonObject();
			foreach (UserVariable v in m_userVariables)
			{
				vars[v.Name] = WireFormat.EncodeValue(v.Value);
			}
			return new JsonObject { ["op"] = "setVars", ["vars"] = vars };
		}
	}
}

// Stand-in for the SmartFoxServer 2X client library (Sfs2X.Requests.ExtensionRequest): a command with a typed
// table for the server's extension; its answers come as SFSEvent.EXTENSION_RESPONSE (Params "cmd", "params").
using System.Text.Json.Nodes;
using Sfs2X.Entities.Data;
using Sfs2X.Util;

namespace Sfs2X.Requests
{
	public class ExtensionRequest : IRequest
	{
		readonly string m_extCmd;
		readonly ISFSObject m_params;

		public ExtensionRequest(string extCmd, ISFSObject parameters)
		{
			m_extCmd = extCmd;
			m_params = parameters ?? new SFSObject();
		}

		public JsonObject ToWire()
		{
			// Encoded when sent, so a table that the caller changes afterwards goes out as it was.
			return new JsonObject { ["op"] = "ext", ["cmd"] = m_extCmd, ["params"] = WireFormat.Encode(m_params) };
		}
	}
}

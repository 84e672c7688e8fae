// Stand-in for the SmartFoxServer 2X client library (Sfs2X.Requests.IRequest): a request that SmartFox.Send
// writes to the server as one JSON line (see Sfs2X.Util.WireFormat).
using System.Text.Json.Nodes;

namespace Sfs2X.Requests
{
	public interface IRequest
	{
		JsonObject ToWire();
	}
}

// Stand-in for the SmartFoxServer 2X client library (Sfs2X.Entities.User): a user as the client knows it
// (id and name given by the server, user variables set by that user).
using Sfs2X.Entities.Variables;

namespace Sfs2X.Entities
{
	public interface User
	{
		int Id { get; }
		string Name { get; }
		UserVariable GetVariable(string varName);
	}
}

// Stand-in for the SmartFoxServer 2X client library (Sfs2X.Entities.Variables.UserVariable): a named value that
// a user sets on itself; the server passes changes to the other users in its rooms.
namespace Sfs2X.Entities.Variables
{
	public interface UserVariable
	{
		string Name { get; }
		object Value { get; }
		string GetStringValue();
	}
}

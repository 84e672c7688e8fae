// Stand-in for the SmartFoxServer 2X client library (Sfs2X.Entities.Data.ISFSObject): a table of typed values
// sent with extension requests and received with extension responses (the getters and setters that the game uses).
namespace Sfs2X.Entities.Data
{
	public interface ISFSObject
	{
		bool ContainsKey(string key);
		void RemoveElement(string key);

		void PutBool(string key, bool val);
		void PutUtfString(string key, string val);

		int GetInt(string key);
		long GetLong(string key);
		string GetUtfString(string key);
		ISFSObject GetSFSObject(string key);
	}
}

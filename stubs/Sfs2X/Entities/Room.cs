// Stand-in for the SmartFoxServer 2X client library (Sfs2X.Entities.Room): a room the client is in, with the
// user count the server reports (kept current by the server's count messages).
namespace Sfs2X.Entities
{
	public class Room
	{
		public Room(string name, bool isGame)
		{
			Name = name;
			IsGame = isGame;
		}

		public string Name { get; private set; }

		public bool IsGame { get; private set; }

		public int UserCount { get; set; }

		public override string ToString()
		{
			return "[Room: " + Name + "]";
		}
	}
}

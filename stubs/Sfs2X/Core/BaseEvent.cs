// Stand-in for the SmartFoxServer 2X client library (Sfs2X.Core.BaseEvent): an event with its type and a
// parameter table, as the game's listeners read it (evt.Params["success"], evt.Params["room"]...).
using System.Collections;

namespace Sfs2X.Core
{
	public delegate void EventListenerDelegate(BaseEvent evt);

	public class BaseEvent
	{
		public BaseEvent(string type, Hashtable args)
		{
			Type = type;
			Params = args ?? new Hashtable();
		}

		public string Type { get; private set; }

		public Hashtable Params { get; private set; }

		public override string ToString()
		{
			return Type;
		}
	}
}

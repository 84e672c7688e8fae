// Stand-in for the SmartFoxServer 2X client library (Sfs2X.Logging.LoggerEvent): a log message handed to the
// listeners added with SmartFox.AddLogListener; Params["message"] holds the text.
using System.Collections;
using Sfs2X.Core;

namespace Sfs2X.Logging
{
	public class LoggerEvent : BaseEvent
	{
		public LoggerEvent(LogLevel level, string message)
			: base("log" + level.ToString(), new Hashtable { { "message", message } })
		{
			Level = level;
		}

		public LogLevel Level { get; private set; }
	}
}

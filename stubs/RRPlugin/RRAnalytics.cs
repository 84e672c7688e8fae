// Stand-in for the maker's analytics plug-in (RRPlugin: RRPlugins.Analytics). Analytics record nothing.
using System.Collections.Generic;

namespace RRPlugin
{
	public class RRAnalytics
	{
		public void LogEventWithParameters(string eventName, Dictionary<string, string> parameters)
		{
		}
	}
}

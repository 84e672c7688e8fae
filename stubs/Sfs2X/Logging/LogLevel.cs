// Stand-in for the SmartFoxServer 2X client library (Sfs2X.Logging.LogLevel): the levels of the client's
// log messages; a log listener gets the messages at its level and above.
namespace Sfs2X.Logging
{
	public enum LogLevel
	{
		DEBUG = 100,
		INFO = 200,
		WARN = 300,
		ERROR = 400
	}
}

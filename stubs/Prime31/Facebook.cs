// Stand-in for the Prime31 Facebook plug-in (Prime31.Facebook: Graph API requests and posts). There is no Facebook
// here: every request completes with the error "Facebook is not available" and no result.
using System;

namespace Prime31
{
	public enum HTTPVerb
	{
		GET
	}

	public class Facebook
	{
		public const string NOT_AVAILABLE = "Facebook is not available";

		public static readonly Facebook instance = new Facebook();

		public void graphRequest(string graphPath, HTTPVerb verb, Action<string, object> completionHandler)
		{
			if (completionHandler != null)
			{
				completionHandler(NOT_AVAILABLE, null);
			}
		}

		public void postMessageWithLinkAndLinkToImage(string message, string link, string linkName, string linkToImage, string caption, Action<string, object> completionHandler)
		{
			if (completionHandler != null)
			{
				completionHandler(NOT_AVAILABLE, null);
			}
		}
	}
}

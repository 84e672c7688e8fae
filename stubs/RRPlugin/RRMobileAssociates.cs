// Stand-in for the maker's store-link plug-in (RRPlugin: RRPlugins.MobileAssociates, Amazon Mobile Associates).
// Not available here: it is not active, so the game hides its buttons; a link asked for anyway is only logged.
using UnityEngine;

namespace RRPlugin
{
	public class RRMobileAssociates
	{
		public bool IsActive
		{
			get { return false; }
		}

		public void openLink(string searchTerm, string category)
		{
			Debug.Log("MobileAssociates: not available, no link for \"" + searchTerm + "\" in " + category);
		}
	}
}

// Stand-in for the Amazon Mobile Associates plug-in (AmazonAssociatesBinding: opens Amazon's store on a search).
// Not available here: the link is only logged.
using UnityEngine;

public static class AmazonAssociatesBinding
{
	public static void openLink(string searchTerm, string category)
	{
		Debug.Log("Amazon store not available: no link for \"" + searchTerm + "\" in " + category);
	}
}

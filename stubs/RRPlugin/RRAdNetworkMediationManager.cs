// Stand-in for the maker's ad-mediation plug-in (RRMediation.RRAdNetworkMediationManager): reports a purchase made
// from a house ad. No ad is shown here, so it never reports one.
using System;

namespace RRMediation
{
	public static class RRAdNetworkMediationManager
	{
		public static event Action<string> houseAdIAPSuccess;
	}
}

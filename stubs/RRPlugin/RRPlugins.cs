// Stand-in for the maker's platform plug-in layer (RRPlugin.RRPlugins): one object that holds the plug-in
// controllers (ads, billing, social, mail, game network, analytics, store links). Nothing native is behind them:
// billing answers unpaid, the others answer "not available" or "cancelled" through the game's callbacks, and
// analytics record nothing (see each controller).
using RRMediation;

namespace RRPlugin
{
	public class RRPlugins
	{
		static RRPlugins s_instance;

		public static RRPlugins GetInstance()
		{
			if (s_instance == null)
			{
				s_instance = new RRPlugins();
			}
			return s_instance;
		}

		RRPlugins()
		{
			MediationController = new RRMediationController();
			IAP = new RRIAP();
			Twitter = new RRTwitter();
			Facebook = new RRFacebook();
			Mail = new RRMail();
			GameNetwork = new RRGameNetwork();
			Analytics = new RRAnalytics();
			MobileAssociates = new RRMobileAssociates();
		}

		public RRMediationController MediationController { get; private set; }
		public RRIAP IAP { get; private set; }
		public RRTwitter Twitter { get; private set; }
		public RRFacebook Facebook { get; private set; }
		public RRMail Mail { get; private set; }
		public RRGameNetwork GameNetwork { get; private set; }
		public RRAnalytics Analytics { get; private set; }
		public RRMobileAssociates MobileAssociates { get; private set; }
	}
}

// Stand-in for the maker's ad-mediation plug-in (RRMediation.RRMediationController: banner, full-screen, rewarded
// video and offer-wall ads from several ad networks). No ad network is reachable here, so no ad ever loads:
// asking for a rewarded video answers videoAdRequestFailedEevent, showing a video or the offer wall answers
// videoAdRequestFailedEevent / offerRequestFailedEevent, a full-screen ad is not shown (ShowFullScreenAd false),
// and no reward is ever given. No banner is drawn.
using System;
using System.Collections;
using RRPlugin;
using UnityEngine;

namespace RRMediation
{
	public class RRMediationController
	{
		/// <summary>Set by the game for the full version: no banner is shown then.</summary>
		public static bool IsFullVersion = false;

		public static RRMediationController INSTANCE
		{
			get { return RRPlugins.GetInstance().MediationController; }
		}

		public static bool IsVaild()
		{
			return INSTANCE != null;
		}

		public event Action<int> rewardReceivedEvent;
		public event Action videoAdReadyEevent;
		public event Action videoAdRequestFailedEevent;
		public event Action videoAdRequestCancelledEvent;
		public event Action offerRequestFailedEevent;
		public event Action fullscreenAdClosedEvent;

		/// <summary>The cash a rewarded video would give: none, as no video loads.</summary>
		public int RewardAmount
		{
			get { return 0; }
		}

		public void AddMediator(eMediator mediator, Hashtable settings)
		{
		}

		public void StartMediation(string configUrl)
		{
			Debug.Log("RRMediation: no ad network reachable");
		}

		public bool IsImplemented()
		{
			return true;
		}

		public bool HasRewardSupport()
		{
			return true;
		}

		public bool IsVideoAdLoaded()
		{
			return false;
		}

		public void ShowBannerAd(bool top, bool blockLargeBanner = false)
		{
		}

		public void CloseBannerAd()
		{
		}

		/// <param name="video">true: a rewarded video (answers videoAdRequestFailedEevent); false: a full-screen ad to preload.</param>
		public void RequestRichMedia(bool video)
		{
			if (video)
			{
				VideoFailed();
			}
		}

		public bool ShowFullScreenAd()
		{
			return false;
		}

		public void ShowFullScreenMediumAd()
		{
		}

		public void CloseFullScreenAd()
		{
		}

		public void ShowVideoAd()
		{
			VideoFailed();
		}

		/// <summary>Preloads the offer wall: nothing to load, the answer comes when it is shown.</summary>
		public void RequestOffer()
		{
		}

		public void ShowOffer()
		{
			Debug.Log("RRMediation: no offer wall available");
			if (offerRequestFailedEevent != null)
			{
				offerRequestFailedEevent();
			}
		}

		void VideoFailed()
		{
			Debug.Log("RRMediation: no video ad available");
			if (videoAdRequestFailedEevent != null)
			{
				videoAdRequestFailedEevent();
			}
		}
	}
}

// Stand-in for the maker's Twitter plug-in (RRPlugin.RRTwitter). There is no Twitter here: login answers
// OnLoginFailedEvent and a post answers OnRequestDidFailEvent, with the reason "not available".
using System;
using UnityEngine;

namespace RRPlugin
{
	public class RRTwitter
	{
		public const string NOT_AVAILABLE = "Twitter is not available";

		public static event Action<string> OnLoginSucceededEvent;
		public static event Action<string> OnLoginFailedEvent;
		public static event Action<object> OnRequestDidFinishEvent;
		public static event Action<string> OnRequestDidFailEvent;

		public void Init(string consumerKey, string consumerSecret)
		{
		}

		public bool IsLoggedIn()
		{
			return false;
		}

		public void Login()
		{
			Debug.Log("RRTwitter: " + NOT_AVAILABLE);
			if (OnLoginFailedEvent != null)
			{
				OnLoginFailedEvent(NOT_AVAILABLE);
			}
		}

		public void Logout()
		{
		}

		public void PostStatusUpdate(string status)
		{
			Fail();
		}

		public void PerformImagePostRequest(string status, string imagePath)
		{
			Fail();
		}

		static void Fail()
		{
			Debug.Log("RRTwitter: " + NOT_AVAILABLE);
			if (OnRequestDidFailEvent != null)
			{
				OnRequestDidFailEvent(NOT_AVAILABLE);
			}
		}
	}
}

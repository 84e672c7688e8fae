// Stand-in for the maker's Facebook plug-in (RRPlugin.RRFacebook). There is no Facebook here: there is never a
// session, and a login answers OnFacebookLoginFailedEvent.
using System;
using UnityEngine;

namespace RRPlugin
{
	public class RRFacebook
	{
		public static event Action OnFacebookLoginSuccessfulEvent;
		public static event Action OnFacebookLoginFailedEvent;

		public bool IsSessionValid()
		{
			return false;
		}

		public void LoginWithReadPermissions(string[] permissions)
		{
			Debug.Log("RRFacebook: Facebook is not available");
			if (OnFacebookLoginFailedEvent != null)
			{
				OnFacebookLoginFailedEvent();
			}
		}

		public void Logout()
		{
		}
	}
}

// Stand-in for the maker's mail plug-in (RRPlugin.RRMail, the device's mail composer). There is no mail app here:
// sharing answers OnEmailSharedFailedEvent with the reason "not available".
using System;
using UnityEngine;

namespace RRPlugin
{
	public class RRMail
	{
		public const string NOT_AVAILABLE = "Mail is not available";

		public static event Action OnEmailSharedSucceededEvent;
		public static event Action<string> OnEmailSharedFailedEvent;

		public void SharePost(string subject, string body)
		{
			Fail();
		}

		public void ShareImagePost(string subject, string body, string imagePath, string recipient)
		{
			Fail();
		}

		static void Fail()
		{
			Debug.Log("RRMail: " + NOT_AVAILABLE);
			if (OnEmailSharedFailedEvent != null)
			{
				OnEmailSharedFailedEvent(NOT_AVAILABLE);
			}
		}
	}
}

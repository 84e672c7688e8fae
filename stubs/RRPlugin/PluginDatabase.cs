// Stand-in for the maker's plug-in settings (RRPlugin.PluginDatabase): which social services are switched on,
// the ad networks' settings, the Twitter app keys and the store product of each IAPKeys.ProductKeys entry.
// Here: mail, Twitter and Facebook are on (their buttons reach the stand-ins, which answer "not available"); no ad
// network account, no mediation server and no Twitter app keys are set. Product keys: the cash bundles and the
// shop packages of the same number are one product ("cash_bundle_<n>"), and the full-version upgrade under all its
// names is one product ("full_version").
using System;
using System.Collections;

namespace RRPlugin
{
	public class PluginDatabase
	{
		static PluginDatabase s_instance;

		public static PluginDatabase Instance
		{
			get
			{
				if (s_instance == null)
				{
					s_instance = new PluginDatabase();
				}
				return s_instance;
			}
		}

		public bool MailEnabled = true;
		public bool TwitterEnabled = true;
		public bool FacebookEnabled = true;

		public Hashtable AdMobDataHashtable = new Hashtable();
		public Hashtable FyberDataHashtable = new Hashtable();
		public Hashtable MoPubDataHashtable = new Hashtable();
		public string MediationURL = string.Empty;

		public TwitterSettings Twitter = new TwitterSettings();

		public class TwitterSettings
		{
			public string ConsumerKey = string.Empty;
			public string ConsumerSecret = string.Empty;
		}

		public class ProductDefinition
		{
			public ProductDefinition(string productKey)
			{
				ProductKey = productKey;
			}

			public string ProductKey { get; private set; }
		}

		static readonly string[] NUMBER_WORDS = { "One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight" };

		public ProductDefinition GetProductDefinition(IAPKeys.ProductKeys key)
		{
			return new ProductDefinition(StoreKey(key.ToString()));
		}

		/// <summary>True when the key is the store product of some IAPKeys.ProductKeys entry.</summary>
		public bool IsProduct(string productKey)
		{
			foreach (string name in Enum.GetNames(typeof(IAPKeys.ProductKeys)))
			{
				if (StoreKey(name) == productKey)
				{
					return true;
				}
			}
			return false;
		}

		static string StoreKey(string name)
		{
			if (name == "FULL_VERSION" || name == "FullUnlock" || name == "LiteUpgradeToFullVersion")
			{
				return "full_version";
			}
			if (name.StartsWith("CashBundle"))
			{
				return "cash_bundle_" + name.Substring("CashBundle".Length);
			}
			if (name.StartsWith("Keys_GetMoreCash_Package"))
			{
				int number = Array.IndexOf(NUMBER_WORDS, name.Substring("Keys_GetMoreCash_Package".Length)) + 1;
				if (number > 0)
				{
					return "cash_bundle_" + number;
				}
			}
			return name.ToLowerInvariant();
		}
	}
}

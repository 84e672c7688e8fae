// Stand-in for the SmartFoxServer 2X client library (Sfs2X.Entities.Data.SFSObject): an ordered table of typed
// values (bool, int, long, UTF string, nested object). A missing key reads as the type's default (false, 0, null).
using System;
using System.Collections.Generic;

namespace Sfs2X.Entities.Data
{
	public class SFSObject : ISFSObject
	{
		readonly Dictionary<string, object> m_values = new Dictionary<string, object>();
		readonly List<string> m_order = new List<string>();

		public bool ContainsKey(string key)
		{
			return m_values.ContainsKey(key);
		}

		public void RemoveElement(string key)
		{
			if (m_values.Remove(key))
			{
				m_order.Remove(key);
			}
		}

		public string[] GetKeys()
		{
			return m_order.ToArray();
		}

		/// <summary>The stored value (bool, int, long, string or ISFSObject), or null.</summary>
		public object GetValue(string key)
		{
			object v;
			return m_values.TryGetValue(key, out v) ? v : null;
		}

		internal void Put(string key, object val)
		{
			if (!m_values.ContainsKey(key))
			{
				m_order.Add(key);
			}
			m_values[key] = val;
		}

		public void PutBool(string key, bool val) { Put(key, val); }
		public void PutUtfString(string key, string val) { Put(key, val); }

		public int GetInt(string key)
		{
			object v = GetValue(key);
			return v == null ? 0 : Convert.ToInt32(v);
		}

		public long GetLong(string key)
		{
			object v = GetValue(key);
			return v == null ? 0L : Convert.ToInt64(v);
		}

		public string GetUtfString(string key)
		{
			object v = GetValue(key);
			return v == null ? null : v.ToString();
		}

		public ISFSObject GetSFSObject(string key)
		{
			return GetValue(key) as ISFSObject;
		}

		public override string ToString()
		{
			return Sfs2X.Util.WireFormat.Encode(this).ToJsonString();
		}
	}
}

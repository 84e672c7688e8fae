// Stand-in for the SmartFoxServer 2X client library (Sfs2X.Util): the wire format of this stand-in client and
// its server stand-in (stubs/Servers/MultiplayerServer.cs). Not SmartFox's binary protocol: one JSON object per
// line over TCP. A typed table (SFSObject, user variables) travels as {"key": [type, value]} with type
// "b" bool, "i" int, "l" long, "d" double, "s" string, "o" nested table.
using System;
using System.Text.Json.Nodes;
using Sfs2X.Entities.Data;

namespace Sfs2X.Util
{
	public static class WireFormat
	{
		public static JsonObject Encode(ISFSObject obj)
		{
			JsonObject result = new JsonObject();
			SFSObject sfs = obj as SFSObject;
			if (sfs == null)
			{
				return result;
			}
			foreach (string key in sfs.GetKeys())
			{
				result[key] = EncodeValue(sfs.GetValue(key));
			}
			return result;
		}

		public static JsonArray EncodeValue(object v)
		{
			if (v is bool) return new JsonArray("b", (bool)v);
			if (v is int) return new JsonArray("i", (int)v);
			if (v is long) return new JsonArray("l", (long)v);
			if (v is float || v is double) return new JsonArray("d", Convert.ToDouble(v));
			if (v is ISFSObject) return new JsonArray("o", Encode((ISFSObject)v));
			return new JsonArray("s", v == null ? null : v.ToString());
		}

		public static SFSObject Decode(JsonObject json)
		{
			SFSObject result = new SFSObject();
			if (json == null)
			{
				return result;
			}
			foreach (var pair in json)
			{
				JsonArray typed = pair.Value as JsonArray;
				if (typed == null || typed.Count != 2)
				{
					continue;
				}
				result.Put(pair.Key, DecodeValue(typed));
			}
			return result;
		}

		/// <summary>The plain value of a typed pair: bool, int, long, double, string or SFSObject.</summary>
		public static object DecodeValue(JsonArray typed)
		{
			if (typed == null || typed.Count != 2 || typed[1] == null)
			{
				return null;
			}
			switch ((string)typed[0])
			{
				case "b": return (bool)typed[1];
				case "i": return (int)typed[1];
				case "l": return (long)typed[1];
				case "d": return (double)typed[1];
				case "o": return Decode(typed[1] as JsonObject);
				default: return (string)typed[1];
			}
		}
	}
}

// Stand-in for the Prime31 plug-ins' JSON helper (Prime31.Json.encode): an object (tables, lists, strings, numbers)
// as JSON text.
using System.Text.Json;

namespace Prime31
{
	public static class Json
	{
		public static string encode(object obj)
		{
			return JsonSerializer.Serialize(obj);
		}
	}
}

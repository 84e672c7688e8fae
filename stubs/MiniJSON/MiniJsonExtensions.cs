// Replacement for the MiniJSON library's MiniJsonExtensions: JSON text to and from Hashtable tables, read and
// written with System.Text.Json. Objects read as Hashtable, arrays as ArrayList, numbers as double, as MiniJSON
// gives them; text that is not a JSON object reads as null.
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public static class MiniJsonExtensions
{
	public static string toJson(this Hashtable obj)
	{
		using (MemoryStream stream = new MemoryStream())
		{
			using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
			{
				WriteValue(writer, obj);
			}
			return Encoding.UTF8.GetString(stream.ToArray());
		}
	}

	public static Hashtable hashtableFromJson(this string json)
	{
		if (string.IsNullOrEmpty(json))
		{
			return null;
		}

		try
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
			{
				return ReadValue(doc.RootElement) as Hashtable;
			}
		}
		catch (JsonException)
		{
			return null;
		}
	}

	private static object ReadValue(JsonElement element)
	{
		switch (element.ValueKind)
		{
		case JsonValueKind.Object:
			Hashtable table = new Hashtable();
			foreach (JsonProperty property in element.EnumerateObject())
			{
				table[property.Name] = ReadValue(property.Value);
			}
			return table;
		case JsonValueKind.Array:
			ArrayList list = new ArrayList();
			foreach (JsonElement item in element.EnumerateArray())
			{
				list.Add(ReadValue(item));
			}
			return list;
		case JsonValueKind.String:
			return element.GetString();
		case JsonValueKind.Number:
			return element.GetDouble();
		case JsonValueKind.True:
			return true;
		case JsonValueKind.False:
			return false;
		default:
			return null;
		}
	}

	private static void WriteValue(Utf8JsonWriter writer, object value)
	{
		if (value == null)
		{
			writer.WriteNullValue();
		}
		else if (value is string)
		{
			writer.WriteStringValue((string)value);
		}
		else if (value is bool)
		{
			writer.WriteBooleanValue((bool)value);
		}
		else if (value is Enum || value is char)
		{
			writer.WriteStringValue(value.ToString());
		}
		else if (value is float)
		{
			WriteNumber(writer, (float)value, (double)(float)value);
		}
		else if (value is double)
		{
			WriteNumber(writer, null, (double)value);
		}
		else if (value is decimal)
		{
			writer.WriteNumberValue((decimal)value);
		}
		else if (value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint || value is long)
		{
			writer.WriteNumberValue(Convert.ToInt64(value));
		}
		else if (value is ulong)
		{
			writer.WriteNumberValue((ulong)value);
		}
		else if (value is IDictionary)
		{
			writer.WriteStartObject();
			foreach (DictionaryEntry entry in (IDictionary)value)
			{
				writer.WritePropertyName(entry.Key.ToString());
				WriteValue(writer, entry.Value);
			}
			writer.WriteEndObject();
		}
		else if (value is IEnumerable)
		{
			writer.WriteStartArray();
			foreach (object item in (IEnumerable)value)
			{
				WriteValue(writer, item);
			}
			writer.WriteEndArray();
		}
		else
		{
			writer.WriteStringValue(value.ToString());
		}
	}

	// JSON has no NaN or infinity; those are written as null.
	private static void WriteNumber(Utf8JsonWriter writer, float? single, double value)
	{
		if (double.IsNaN(value) || double.IsInfinity(value))
		{
			writer.WriteNullValue();
		}
		else if (single.HasValue)
		{
			writer.WriteNumberValue(single.Value);
		}
		else
		{
			writer.WriteNumberValue(value);
		}
	}
}

// Stand-in of the JSON plug-in: JSON text to and from Hashtable / ArrayList / string / double / bool / null,
// on System.Text.Json.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public static class JSON
{
	/// <summary>Objects become Hashtable, arrays ArrayList, numbers double; null on null or bad input.</summary>
	public static object JsonDecode(string json)
	{
		if (json == null)
			return null;
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
				return ToObject(doc.RootElement);
		}
		catch (JsonException)
		{
			return null;
		}
		catch (ArgumentException)
		{
			return null;
		}
	}

	static object ToObject(JsonElement e)
	{
		switch (e.ValueKind)
		{
		case JsonValueKind.Object:
			Hashtable h = new Hashtable();
			foreach (JsonProperty p in e.EnumerateObject())
				h[p.Name] = ToObject(p.Value);
			return h;
		case JsonValueKind.Array:
			ArrayList a = new ArrayList();
			foreach (JsonElement x in e.EnumerateArray())
				a.Add(ToObject(x));
			return a;
		case JsonValueKind.String:
			return e.GetString();
		case JsonValueKind.Number:
			return e.GetDouble();
		case JsonValueKind.True:
			return true;
		case JsonValueKind.False:
			return false;
		default:
			return null;
		}
	}

	/// <summary>Dictionaries, lists, strings, numbers, bools and null; anything else as its string.</summary>
	public static string JsonEncode(object value)
	{
		MemoryStream ms = new MemoryStream();
		using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
			Write(w, value);
		return Encoding.UTF8.GetString(ms.ToArray());
	}

	static void Write(Utf8JsonWriter w, object v)
	{
		if (v == null)
			w.WriteNullValue();
		else if (v is string)
			w.WriteStringValue((string)v);
		else if (v is bool)
			w.WriteBooleanValue((bool)v);
		else if (v is IDictionary)
		{
			w.WriteStartObject();
			foreach (DictionaryEntry e in (IDictionary)v)
			{
				w.WritePropertyName(Convert.ToString(e.Key, CultureInfo.InvariantCulture));
				Write(w, e.Value);
			}
			w.WriteEndObject();
		}
		else if (v is IList)
		{
			w.WriteStartArray();
			foreach (object o in (IList)v)
				Write(w, o);
			w.WriteEndArray();
		}
		else if (v is float)
			w.WriteNumberValue((float)v);
		else if (v is double)
			w.WriteNumberValue((double)v);
		else if (v is decimal || (v.GetType().IsPrimitive && !(v is char)))
			w.WriteNumberValue(Convert.ToDecimal(v));
		else
			w.WriteStringValue(Convert.ToString(v, CultureInfo.InvariantCulture));
	}
}

// Small replacement for the Boomlagoon.JSON library, which can't be had here: JSON objects, arrays
// and values, parsed and written with System.Text.Json. A missing key reads as null, 0, "" or false.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace Boomlagoon.JSON
{
	public enum JSONValueType
	{
		String,
		Number,
		Object,
		Array,
		Boolean,
		Null
	}

	public class JSONValue
	{
		public JSONValueType Type { get; private set; }
		public string Str { get; private set; }
		public double Number { get; private set; }
		public JSONObject Obj { get; private set; }
		public JSONArray Array { get; private set; }
		public bool Boolean { get; private set; }

		public JSONValue(double number) { Type = JSONValueType.Number; Number = number; }
		public JSONValue(string str) { Type = str == null ? JSONValueType.Null : JSONValueType.String; Str = str; }
		public JSONValue(bool boolean) { Type = JSONValueType.Boolean; Boolean = boolean; }
		public JSONValue(JSONObject obj) { Type = obj == null ? JSONValueType.Null : JSONValueType.Object; Obj = obj; }
		public JSONValue(JSONArray array) { Type = array == null ? JSONValueType.Null : JSONValueType.Array; Array = array; }

		public static implicit operator JSONValue(double number) { return new JSONValue(number); }
		public static implicit operator JSONValue(string str) { return new JSONValue(str); }
		public static implicit operator JSONValue(bool boolean) { return new JSONValue(boolean); }
		public static implicit operator JSONValue(JSONObject obj) { return new JSONValue(obj); }
		public static implicit operator JSONValue(JSONArray array) { return new JSONValue(array); }

		internal static JSONValue From(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.String: return new JSONValue(element.GetString());
				case JsonValueKind.Number: return new JSONValue(element.GetDouble());
				case JsonValueKind.True: return new JSONValue(true);
				case JsonValueKind.False: return new JSONValue(false);
				case JsonValueKind.Object: return new JSONValue(JSONObject.From(element));
				case JsonValueKind.Array: return new JSONValue(new JSONArray(element.EnumerateArray().Select(From)));
				default: return new JSONValue((string)null);
			}
		}

		internal void Write(Utf8JsonWriter writer)
		{
			switch (Type)
			{
				case JSONValueType.String: writer.WriteStringValue(Str); break;
				case JSONValueType.Number: writer.WriteNumberValue(Number); break;
				case JSONValueType.Boolean: writer.WriteBooleanValue(Boolean); break;
				case JSONValueType.Object: Obj.Write(writer); break;
				case JSONValueType.Array: Array.Write(writer); break;
				default: writer.WriteNullValue(); break;
			}
		}

		internal static string Text(System.Action<Utf8JsonWriter> write)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
					write(writer);
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}
	}

	public class JSONArray
	{
		readonly List<JSONValue> _values = new List<JSONValue>();

		public JSONArray()
		{
		}

		internal JSONArray(IEnumerable<JSONValue> values)
		{
			_values.AddRange(values);
		}

		public int Length
		{
			get { return _values.Count; }
		}

		public JSONValue this[int index]
		{
			get { return _values[index]; }
		}

		public void Add(JSONValue value)
		{
			_values.Add(value);
		}

		internal void Write(Utf8JsonWriter writer)
		{
			writer.WriteStartArray();
			foreach (JSONValue value in _values)
				value.Write(writer);
			writer.WriteEndArray();
		}
	}

	public class JSONObject : IEnumerable<KeyValuePair<string, JSONValue>>
	{
		readonly Dictionary<string, JSONValue> _values = new Dictionary<string, JSONValue>();

		public JSONValue this[string key]
		{
			get { JSONValue value; return _values.TryGetValue(key, out value) ? value : null; }
		}

		public void Add(string key, JSONValue value)
		{
			_values[key] = value;
		}

		public bool ContainsKey(string key)
		{
			return _values.ContainsKey(key);
		}

		public string GetString(string key) { JSONValue v = this[key]; return v != null && v.Type == JSONValueType.String ? v.Str : string.Empty; }
		public double GetNumber(string key) { JSONValue v = this[key]; return v != null ? v.Number : 0; }
		public bool GetBoolean(string key) { JSONValue v = this[key]; return v != null && v.Boolean; }
		public JSONObject GetObject(string key) { JSONValue v = this[key]; return v != null ? v.Obj : null; }
		public JSONArray GetArray(string key) { JSONValue v = this[key]; return v != null ? v.Array : null; }

		/// <summary>Null when the text is not a JSON object.</summary>
		public static JSONObject Parse(string text)
		{
			try
			{
				using (JsonDocument document = JsonDocument.Parse(text))
					return document.RootElement.ValueKind == JsonValueKind.Object ? From(document.RootElement) : null;
			}
			catch (JsonException)
			{
				return null;
			}
		}

		internal static JSONObject From(JsonElement element)
		{
			JSONObject obj = new JSONObject();
			foreach (JsonProperty property in element.EnumerateObject())
				obj.Add(property.Name, JSONValue.From(property.Value));
			return obj;
		}

		internal void Write(Utf8JsonWriter writer)
		{
			writer.WriteStartObject();
			foreach (KeyValuePair<string, JSONValue> pair in _values)
			{
				writer.WritePropertyName(pair.Key);
				pair.Value.Write(writer);
			}
			writer.WriteEndObject();
		}

		public IEnumerator<KeyValuePair<string, JSONValue>> GetEnumerator() { return _values.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
		public override string ToString() { return JSONValue.Text(Write); }
	}
}

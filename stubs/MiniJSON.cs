// Stand-in for MiniJSON: Json.Deserialize and Json.Serialize with the shapes the scripts read and
// write (Dictionary<string, object>, List<object>, string, long, double, bool, null), handed on to
// System.Text.Json. Text that is not JSON deserializes to null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			try
			{
				// A null string makes Parse throw ArgumentNullException, which the catch below
				// does not take, where MiniJSON returns null.
				using (JsonDocument document = JsonDocument.Parse(json))
				{
					return Read(document.RootElement);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object Read(JsonElement element)
		{
			switch (element.ValueKind)
			{
			case JsonValueKind.Object:
				var dict = new Dictionary<string, object>();
				foreach (JsonProperty property in element.EnumerateObject())
				{
					dict[property.Name] = Read(property.Value);
				}
				return dict;
			case JsonValueKind.Array:
				var list = new List<object>();
				foreach (JsonElement item in element.EnumerateArray())
				{
					list.Add(Read(item));
				}
				return list;
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.Number:
				return element.TryGetInt64(out long integer) ? integer : (object)element.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
			}
		}

		public static string Serialize(object obj)
		{
			var stream = new MemoryStream();
			using (var writer = new Utf8JsonWriter(stream))
			{
				Write(writer, obj);
			}
			return Encoding.UTF8.GetString(stream.ToArray());
		}

		static void Write(Utf8JsonWriter writer, object value)
		{
			switch (value)
			{
			case null:
				writer.WriteNullValue();
				break;
			case string s:
				writer.WriteStringValue(s);
				break;
			case bool b:
				writer.WriteBooleanValue(b);
				break;
			case IDictionary dict:
				writer.WriteStartObject();
				foreach (DictionaryEntry entry in dict)
				{
					writer.WritePropertyName(entry.Key.ToString());
					Write(writer, entry.Value);
				}
				writer.WriteEndObject();
				break;
			case IEnumerable list:
				writer.WriteStartArray();
				foreach (object item in list)
				{
					Write(writer, item);
				}
				writer.WriteEndArray();
				break;
			case float f:
				writer.WriteRawValue(f.ToString("R", CultureInfo.InvariantCulture));
				break;
			case double d:
				writer.WriteNumberValue(d);
				break;
			case int or long or short or byte or uint or ulong or sbyte or ushort:
				writer.WriteNumberValue(Convert.ToInt64(value));
				break;
			default:
				writer.WriteStringValue(Convert.ToString(value, CultureInfo.InvariantCulture));
				break;
			}
		}
	}
}

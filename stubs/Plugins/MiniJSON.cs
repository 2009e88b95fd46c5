// Stand-in for MiniJSON (namespace MiniJSON, class Json), written from the game's calls
// (FriendProgressItem, PlayerFacebookState and the Facebook jobs). It hands on to System.Text.Json.
// Deserialize gives what MiniJSON gives: Dictionary<string, object>, List<object>, string, long
// (integers), double (other numbers), bool or null, and null for text that is empty or not JSON.
// Serialize writes dictionaries (keys as text), lists and other sequences, strings, chars, numbers,
// bools and null; any other value is written as the string of its ToString(), as MiniJSON does.
// Facebook.MiniJSON and Prime31's Json (Facebook.cs, Prime31.cs) call this same code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		static readonly JsonDocumentOptions readOptions = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
		static readonly JsonWriterOptions writeOptions = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, SkipValidation = true };

		public static object Deserialize(string json)
		{
			if (string.IsNullOrEmpty(json))
			{
				return null;
			}
			try
			{
				using (JsonDocument document = JsonDocument.Parse(json, readOptions))
				{
					return Convert(document.RootElement);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object Convert(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> table = new Dictionary<string, object>();
					foreach (JsonProperty property in element.EnumerateObject())
					{
						table[property.Name] = Convert(property.Value);
					}
					return table;
				case JsonValueKind.Array:
					List<object> array = new List<object>();
					foreach (JsonElement item in element.EnumerateArray())
					{
						array.Add(Convert(item));
					}
					return array;
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.Number:
					long whole;
					if (element.TryGetInt64(out whole))
					{
						return whole;
					}
					return element.GetDouble();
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
			using (MemoryStream stream = new MemoryStream())
			{
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, writeOptions))
				{
					Write(writer, obj);
				}
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		static void Write(Utf8JsonWriter writer, object value)
		{
			switch (value)
			{
				case null:
					writer.WriteNullValue();
					break;
				case string text:
					writer.WriteStringValue(text);
					break;
				case bool flag:
					writer.WriteBooleanValue(flag);
					break;
				case char letter:
					writer.WriteStringValue(letter.ToString());
					break;
				case IDictionary table:
					writer.WriteStartObject();
					foreach (DictionaryEntry entry in table)
					{
						writer.WritePropertyName(entry.Key.ToString());
						Write(writer, entry.Value);
					}
					writer.WriteEndObject();
					break;
				case IEnumerable items:
					writer.WriteStartArray();
					foreach (object item in items)
					{
						Write(writer, item);
					}
					writer.WriteEndArray();
					break;
				case float single:
					WriteNumber(writer, single, single.ToString("R", CultureInfo.InvariantCulture));
					break;
				case double real:
					WriteNumber(writer, real, real.ToString("R", CultureInfo.InvariantCulture));
					break;
				case decimal money:
					writer.WriteNumberValue(money);
					break;
				case sbyte _:
				case byte _:
				case short _:
				case ushort _:
				case int _:
				case uint _:
				case long _:
					writer.WriteNumberValue(System.Convert.ToInt64(value, CultureInfo.InvariantCulture));
					break;
				case ulong large:
					writer.WriteNumberValue(large);
					break;
				default:
					writer.WriteStringValue(value.ToString());
					break;
			}
		}

		// JSON has no NaN or infinity: those are written as null.
		static void WriteNumber(Utf8JsonWriter writer, double value, string text)
		{
			if (double.IsNaN(value) || double.IsInfinity(value))
			{
				writer.WriteNullValue();
				return;
			}
			writer.WriteRawValue(text, true);
		}
	}
}

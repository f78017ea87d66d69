// Own missing logic of the REST client: the Newtonsoft.Json side of the models' readers and writers. Each model
// reads a JToken and writes a Newtonsoft JsonWriter with the same calls as its System.Text.Json
// half (EnumerateObject, NameEquals, GetString..., WriteStringValue...); these extensions give the
// Newtonsoft types those calls, with the same wire forms (dates "O", Guids "D", bytes base64).

#nullable disable

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Azure.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Welrito.Mobile.RestClient.Internal
{
    /// <summary> A model that writes itself with a Newtonsoft <see cref="JsonWriter"/>. </summary>
    public interface INewtonsoftJsonSerializable
    {
        void Write(JsonWriter writer);
    }

    public static class NewtonsoftCompatibilityExtensions
    {
        // Reading a JToken

        public static IEnumerable<(string Name, JToken Value)> EnumerateObject(this JToken element)
        {
            // The cast throws InvalidCastException for any token that is not a JObject, arrays and
            // nulls included. Pairs come back lazily, in document order.
            return ((JObject)element).Properties().Select(p => (p.Name, p.Value));
        }

        public static IEnumerable<JToken> EnumerateArray(this JToken element)
        {
            // Hands back the JArray itself, so iteration sees the live array. A non-array token
            // throws InvalidCastException.
            return (JArray)element;
        }

        public static bool NameEquals(this (string, JToken) property, string name)
        {
            // Ordinal comparison is case-sensitive, so a property "timestamp" does not match the
            // name "Timestamp".
            return string.Equals(property.Item1, name, StringComparison.Ordinal);
        }

        public static string GetString(this JToken element)
        {
            // A Null token gives null. A Date token, which appears when the reader had date
            // parsing on, is rendered again as a round-trip "O" string so it matches what the
            // System.Text.Json side would read. Anything else goes through Newtonsoft's explicit
            // string conversion.
            return element.Type switch
            {
                JTokenType.Null => null,
                JTokenType.Date => ((JValue)element).Value is DateTimeOffset dto ? dto.ToString("O", CultureInfo.InvariantCulture) : ((DateTime)element).ToString("O", CultureInfo.InvariantCulture),
                _ => (string)element,
            };
        }

        /// <summary>
        /// These use Newtonsoft's explicit conversions, which throw on tokens they cannot convert
        /// instead of returning a default.
        /// </summary>
        public static bool GetBoolean(this JToken element) => (bool)element;

        public static int GetInt32(this JToken element) => (int)element;

        public static float GetSingle(this JToken element) => (float)element;

        public static double GetDouble(this JToken element) => (double)element;

        public static Guid GetGuid(this JToken element) => (Guid)element;

        /// <summary>
        /// The format argument is ignored. Dates are accepted either as already-parsed Date tokens
        /// or as text.
        /// </summary>
        public static DateTimeOffset GetDateTimeOffset(this JToken element, string format)
        {
            // A reader with date parsing on hands dates over already parsed.
            if (element.Type == JTokenType.Date)
            {
                // A DateTime is turned into a DateTimeOffset using its Kind: Utc gets a zero
                // offset, while Local and Unspecified get the machine's local offset.
                return ((JValue)element).Value is DateTimeOffset dto ? dto : new DateTimeOffset((DateTime)element);
            }
            // RoundtripKind keeps the offset or "Z" written in the text instead of converting it
            // to local time.
            return DateTimeOffset.Parse((string)element, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        }

        public static byte[] GetBytesFromBase64(this JToken element, string format)
        {
            // The format argument is ignored. Text that is not valid base64 throws
            // FormatException.
            return element.Type == JTokenType.Null ? null : Convert.FromBase64String((string)element);
        }

        // Writing with a JsonWriter

        public static void WriteStringValue(this JsonWriter writer, string value) => writer.WriteValue(value);

        /// <summary>
        /// "D" gives 32 hex digits in hyphenated groups, the same form System.Text.Json writes for
        /// a Guid.
        /// </summary>
        public static void WriteStringValue(this JsonWriter writer, Guid value) => writer.WriteValue(value.ToString("D"));

        public static void WriteStringValue(this JsonWriter writer, DateTimeOffset value, string format)
        {
            writer.WriteValue(value.ToString(format, CultureInfo.InvariantCulture));
        }

        public static void WriteNumberValue(this JsonWriter writer, int value) => writer.WriteValue(value);

        public static void WriteNumberValue(this JsonWriter writer, float value) => writer.WriteValue(value);

        public static void WriteNumberValue(this JsonWriter writer, double value) => writer.WriteValue(value);

        public static void WriteBooleanValue(this JsonWriter writer, bool value) => writer.WriteValue(value);

        /// <summary>
        /// Writes the property name and a null value together, unlike the no-argument
        /// JsonWriter.WriteNull, which writes only the value.
        /// </summary>
        public static void WriteNull(this JsonWriter writer, string propertyName)
        {
            writer.WritePropertyName(propertyName);
            writer.WriteNull();
        }

        /// <summary>
        /// A null array becomes a JSON null instead of throwing. The format argument is ignored.
        /// </summary>
        public static void WriteBase64StringValue(this JsonWriter writer, byte[] value, string format)
        {
            if (value == null)
            {
                writer.WriteNull();
                return;
            }
            writer.WriteValue(Convert.ToBase64String(value));
        }

        /// <summary>
        /// Case order matters. INewtonsoftJsonSerializable comes first so models write themselves.
        /// byte[] precedes IEnumerable so it becomes base64 rather than a number array, string
        /// precedes IEnumerable so it is not split into characters, and IDictionary precedes
        /// IEnumerable so dictionaries become objects.
        /// </summary>
        public static void WriteObjectValue(this JsonWriter writer, object value)
        {
            switch (value)
            {
                case null:
                    writer.WriteNull();
                    break;
                case INewtonsoftJsonSerializable serializable:
                    serializable.Write(writer);
                    break;
                case Guid g:
                    writer.WriteStringValue(g);
                    break;
                case DateTimeOffset dto:
                    writer.WriteStringValue(dto, "O");
                    break;
                case byte[] bytes:
                    writer.WriteBase64StringValue(bytes, "D");
                    break;
                // Any other number type, such as decimal, is neither matched here nor enumerable,
                // so it falls through to the exception.
                case string or bool or int or long or float or double:
                    writer.WriteValue(value);
                    break;
                case IDictionary dictionary:
                    writer.WriteStartObject();
                    foreach (DictionaryEntry entry in dictionary)
                    {
                        // Keys are written through ToString, and values recurse through this same
                        // method, so nested dictionaries and lists serialize too.
                        writer.WritePropertyName(entry.Key.ToString());
                        writer.WriteObjectValue(entry.Value);
                    }
                    writer.WriteEndObject();
                    break;
                case IEnumerable enumerable:
                    writer.WriteStartArray();
                    foreach (var item in enumerable)
                    {
                        writer.WriteObjectValue(item);
                    }
                    writer.WriteEndArray();
                    break;
                default:
                    throw new NotSupportedException("Not supported type " + value.GetType());
            }
        }
    }
}

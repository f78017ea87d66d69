/*
 * Converts a result holding an optional FacebookDelegationError and a list of FacebookFriend
 * entries to and from JSON under both Newtonsoft.Json and System.Text.Json. Each library reaches
 * the model through the nested converter named in its attribute. Writes go to the Write method for
 * that writer type, while reads load the payload into a JObject or a JsonDocument and pass it to
 * the matching Deserialize overload. Both writers emit "error" before "result", and both readers
 * accept the two properties in any order. Each list item is handed to
 * FacebookFriend.DeserializeFacebookFriend on read and to WriteObjectValue on write.
 */
#nullable disable

using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Linq;
using Azure.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Welrito.Mobile.RestClient.Internal;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    [JsonConverter(typeof(FacebookFriendIEnumerableFacebookDelegationResult.FacebookFriendIEnumerableFacebookDelegationResultNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(FacebookFriendIEnumerableFacebookDelegationResult.FacebookFriendIEnumerableFacebookDelegationResultConverter))]
    public class FacebookFriendIEnumerableFacebookDelegationResult : INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary> Initializes a new instance of FacebookFriendIEnumerableFacebookDelegationResult. </summary>
        public FacebookFriendIEnumerableFacebookDelegationResult()
        {
            // Result starts as an empty ChangeTrackingList rather than null. The writers test it
            // with Optional.IsCollectionDefined, so what that check reports for this fresh list
            // decides whether an unfilled model writes a "result" property at all.
            Result = new ChangeTrackingList<FacebookFriend>();
        }

        /// <summary> Initializes a new instance of FacebookFriendIEnumerableFacebookDelegationResult. </summary>
        /// <param name="error"> Gets or sets the error. </param>
        /// <param name="result"> Gets or sets the result. </param>
        internal FacebookFriendIEnumerableFacebookDelegationResult(FacebookDelegationError error, IList<FacebookFriend> result)
        {
            Error = error;
            Result = result;
        }

        /// <summary> Gets or sets the error. </summary>
        public FacebookDelegationError Error { get; set; }
        /// <summary> Gets or sets the result. </summary>
        public IList<FacebookFriend> Result { get; set; }

        /// <summary>
        /// Mirrors the Utf8JsonWriter Write below step for step. A change to property names, order
        /// or null handling here needs the same change there, or the two libraries will produce
        /// different JSON for the same model.
        /// </summary>
        public void Write(JsonWriter writer)
        {
            writer.WriteStartObject();
            // A property is emitted only when Optional.IsDefined accepts it; inside that gate, a
            // null Error is written as an explicit null rather than left out.
            if (Optional.IsDefined(Error))
            {
                if (Error != null)
                {
                    writer.WritePropertyName("error");
                    writer.WriteObjectValue(Error);
                }
                else
                {
                    writer.WriteNull("error");
                }
            }
            if (Optional.IsCollectionDefined(Result))
            {
                if (Result != null)
                {
                    writer.WritePropertyName("result");
                    writer.WriteStartArray();
                    // Items are written in list order, so a list of two friends becomes a
                    // two-element "result" array.
                    foreach (var item in Result)
                    {
                        writer.WriteObjectValue(item);
                    }
                    writer.WriteEndArray();
                }
                else
                {
                    writer.WriteNull("result");
                }
            }
            writer.WriteEndObject();
        }

        internal class FacebookFriendIEnumerableFacebookDelegationResultNewtonsoftConverter : JsonConverter<FacebookFriendIEnumerableFacebookDelegationResult>
        {
            public override void WriteJson(JsonWriter writer, FacebookFriendIEnumerableFacebookDelegationResult model, Newtonsoft.Json.JsonSerializer options)
            {
                if (model == null) writer.WriteNull(); else model.Write(writer);
            }

            public override FacebookFriendIEnumerableFacebookDelegationResult ReadJson(JsonReader reader, Type typeToConvert, FacebookFriendIEnumerableFacebookDelegationResult existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                // A JSON null token yields a null model rather than an instance with empty fields.
                if (reader.TokenType == JsonToken.Null) return null;
                // JObject.Load expects an object token; an array here throws.
                return DeserializeFacebookFriendIEnumerableFacebookDelegationResult(JObject.Load(reader));
            }
        }

        /// <summary> Deserializes the model from a raw response. </summary>
        /// <param name="element"> The result to deserialize. </param>
        internal static FacebookFriendIEnumerableFacebookDelegationResult DeserializeFacebookFriendIEnumerableFacebookDelegationResult(JToken element)
        {
            Optional<FacebookDelegationError> error = default;
            Optional<IList<FacebookFriend>> result = default;
            // Properties are scanned in document order. Unknown names fall through both checks,
            // and a repeated name is assigned again, so the later value wins. For
            // {"result":null,"extra":1}, result is set to null, "extra" is skipped and error stays
            // undefined.
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("error"))
                {
                    if (property.Value.Type == JTokenType.Null)
                    {
                        error = null;
                        continue;
                    }
                    error = FacebookDelegationError.DeserializeFacebookDelegationError(property.Value);
                    continue;
                }
                if (property.NameEquals("result"))
                {
                    if (property.Value.Type == JTokenType.Null)
                    {
                        result = null;
                        continue;
                    }
                    // A new list is built for each "result" occurrence, and it keeps the items in
                    // array order.
                    List<FacebookFriend> array = new List<FacebookFriend>();
                    foreach (var item in property.Value.EnumerateArray())
                    {
                        array.Add(FacebookFriend.DeserializeFacebookFriend(item));
                    }
                    result = array;
                    continue;
                }
            }
            // The absent, null and filled result cases are all left to Optional.ToList, which
            // turns them into the IList the internal constructor takes.
            return new FacebookFriendIEnumerableFacebookDelegationResult(error.Value, Optional.ToList(result));
        }

        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            if (Optional.IsDefined(Error))
            {
                if (Error != null)
                {
                    writer.WritePropertyName("error");
                    writer.WriteObjectValue(Error);
                }
                else
                {
                    writer.WriteNull("error");
                }
            }
            if (Optional.IsCollectionDefined(Result))
            {
                if (Result != null)
                {
                    writer.WritePropertyName("result");
                    writer.WriteStartArray();
                    foreach (var item in Result)
                    {
                        writer.WriteObjectValue(item);
                    }
                    writer.WriteEndArray();
                }
                else
                {
                    writer.WriteNull("result");
                }
            }
            writer.WriteEndObject();
        }

        /// <summary> Deserializes the model from a raw response. </summary>
        /// <param name="element"> The result to deserialize. </param>
        internal static FacebookFriendIEnumerableFacebookDelegationResult DeserializeFacebookFriendIEnumerableFacebookDelegationResult(JsonElement element)
        {
            Optional<FacebookDelegationError> error = default;
            Optional<IList<FacebookFriend>> result = default;
            // EnumerateObject throws InvalidOperationException unless the element is a JSON
            // object. JsonProperty.NameEquals compares names exactly, so "Error" or "RESULT" is
            // ignored like any unknown name.
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("error"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        error = null;
                        continue;
                    }
                    error = FacebookDelegationError.DeserializeFacebookDelegationError(property.Value);
                    continue;
                }
                if (property.NameEquals("result"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        result = null;
                        continue;
                    }
                    List<FacebookFriend> array = new List<FacebookFriend>();
                    // EnumerateArray throws InvalidOperationException when "result" holds anything
                    // but an array, such as an object or a string. Null never reaches this point
                    // because the branch above handles it.
                    foreach (var item in property.Value.EnumerateArray())
                    {
                        array.Add(FacebookFriend.DeserializeFacebookFriend(item));
                    }
                    result = array;
                    continue;
                }
            }
            return new FacebookFriendIEnumerableFacebookDelegationResult(error.Value, Optional.ToList(result));
        }

        /// <summary>
        /// This converter keeps the default HandleNull. For a null model or a JSON null token,
        /// System.Text.Json writes or returns null itself and does not call Write or Read.
        /// </summary>
        internal class FacebookFriendIEnumerableFacebookDelegationResultConverter : System.Text.Json.Serialization.JsonConverter<FacebookFriendIEnumerableFacebookDelegationResult>
        {
            public override void Write(Utf8JsonWriter writer, FacebookFriendIEnumerableFacebookDelegationResult model, JsonSerializerOptions options)
            {
                writer.WriteObjectValue(model);
            }

            public override FacebookFriendIEnumerableFacebookDelegationResult Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // ParseValue consumes exactly one complete JSON value from the reader's position
                // and leaves the reader after it, as a converter must. The document is disposed
                // only after deserialization has finished with its root element.
                using var document = JsonDocument.ParseValue(ref reader);
                return DeserializeFacebookFriendIEnumerableFacebookDelegationResult(document.RootElement);
            }
        }
    }
}

/*
 * Converts a result holding an optional FacebookDelegationError and a list of FacebookPermission
 * entries to and from JSON under both Newtonsoft.Json and System.Text.Json. The nested converters
 * named in the attributes connect each library to this class. Writing goes to the Write method for
 * that writer type, and reading loads a JObject or a JsonDocument and passes it to the matching
 * Deserialize overload. Each list item is read by FacebookPermission.DeserializeFacebookPermission
 * and written through WriteObjectValue, so that class sets the item format. The JSON shape matches
 * the FacebookFriend result model except for the item type.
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
    [JsonConverter(typeof(FacebookPermissionIEnumerableFacebookDelegationResult.FacebookPermissionIEnumerableFacebookDelegationResultNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(FacebookPermissionIEnumerableFacebookDelegationResult.FacebookPermissionIEnumerableFacebookDelegationResultConverter))]
    public class FacebookPermissionIEnumerableFacebookDelegationResult : INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary> Initializes a new instance of FacebookPermissionIEnumerableFacebookDelegationResult. </summary>
        public FacebookPermissionIEnumerableFacebookDelegationResult()
        {
            // A new model carries an empty list, not null. Whether that list is written out is
            // left to Optional.IsCollectionDefined in the writers.
            Result = new ChangeTrackingList<FacebookPermission>();
        }

        /// <summary> Initializes a new instance of FacebookPermissionIEnumerableFacebookDelegationResult. </summary>
        /// <param name="error"> Gets or sets the error. </param>
        /// <param name="result"> Gets or sets the result. </param>
        internal FacebookPermissionIEnumerableFacebookDelegationResult(FacebookDelegationError error, IList<FacebookPermission> result)
        {
            Error = error;
            Result = result;
        }

        /// <summary> Gets or sets the error. </summary>
        public FacebookDelegationError Error { get; set; }
        /// <summary> Gets or sets the result. </summary>
        public IList<FacebookPermission> Result { get; set; }

        /// <summary>
        /// This writes the Newtonsoft output. The explicit Utf8JsonWriter Write further down
        /// repeats the same checks in the same order and must be changed together with this one.
        /// </summary>
        public void Write(JsonWriter writer)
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
            // When Result passes the collection check and is not null, every item goes into one
            // "result" array in list order, so three permissions produce a three-element array.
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

        internal class FacebookPermissionIEnumerableFacebookDelegationResultNewtonsoftConverter : JsonConverter<FacebookPermissionIEnumerableFacebookDelegationResult>
        {
            public override void WriteJson(JsonWriter writer, FacebookPermissionIEnumerableFacebookDelegationResult model, Newtonsoft.Json.JsonSerializer options)
            {
                // A null model becomes a JSON null; any other model writes itself through the
                // Write method above.
                if (model == null) writer.WriteNull(); else model.Write(writer);
            }

            public override FacebookPermissionIEnumerableFacebookDelegationResult ReadJson(JsonReader reader, Type typeToConvert, FacebookPermissionIEnumerableFacebookDelegationResult existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                // Null tokens give a null model. JObject.Load then needs an object token, so a
                // top-level array or string throws.
                if (reader.TokenType == JsonToken.Null) return null;
                return DeserializeFacebookPermissionIEnumerableFacebookDelegationResult(JObject.Load(reader));
            }
        }

        /// <summary> Deserializes the model from a raw response. </summary>
        /// <param name="element"> The result to deserialize. </param>
        internal static FacebookPermissionIEnumerableFacebookDelegationResult DeserializeFacebookPermissionIEnumerableFacebookDelegationResult(JToken element)
        {
            // Each Optional stays undefined until its property is seen, which lets an absent
            // property be told apart from an explicit null assigned below.
            Optional<FacebookDelegationError> error = default;
            Optional<IList<FacebookPermission>> result = default;
            // Matching is per property and unknown names are skipped; if "error" appears twice,
            // the second occurrence replaces the first.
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
                    // The list is rebuilt for each occurrence of "result", so no items carry over
                    // from an earlier one.
                    List<FacebookPermission> array = new List<FacebookPermission>();
                    foreach (var item in property.Value.EnumerateArray())
                    {
                        array.Add(FacebookPermission.DeserializeFacebookPermission(item));
                    }
                    result = array;
                    continue;
                }
            }
            // error.Value unwraps what the loop stored. Optional.ToList receives the result in any
            // of its three states (absent, null or filled) and produces the list for the internal
            // constructor.
            return new FacebookPermissionIEnumerableFacebookDelegationResult(error.Value, Optional.ToList(result));
        }

        /// <summary>
        /// Uses the same gates, names and order as the Newtonsoft Write, so both libraries emit the
        /// properties under the same names and in the same order.
        /// </summary>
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
        internal static FacebookPermissionIEnumerableFacebookDelegationResult DeserializeFacebookPermissionIEnumerableFacebookDelegationResult(JsonElement element)
        {
            Optional<FacebookDelegationError> error = default;
            Optional<IList<FacebookPermission>> result = default;
            // EnumerateObject throws InvalidOperationException unless the root is an object.
            // NameEquals matches names exactly, so a differently cased "Result" is skipped.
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
                    List<FacebookPermission> array = new List<FacebookPermission>();
                    // EnumerateArray throws InvalidOperationException when "result" is not an
                    // array. Each item then goes to DeserializeFacebookPermission, whose
                    // EnumerateObject also throws for an item that is not an object, so ["a"] or
                    // [null] fails the whole read.
                    foreach (var item in property.Value.EnumerateArray())
                    {
                        array.Add(FacebookPermission.DeserializeFacebookPermission(item));
                    }
                    result = array;
                    continue;
                }
            }
            return new FacebookPermissionIEnumerableFacebookDelegationResult(error.Value, Optional.ToList(result));
        }

        /// <summary>
        /// Registered by the second attribute. HandleNull stays at its default, so a JSON null
        /// becomes a null model without Read being called.
        /// </summary>
        internal class FacebookPermissionIEnumerableFacebookDelegationResultConverter : System.Text.Json.Serialization.JsonConverter<FacebookPermissionIEnumerableFacebookDelegationResult>
        {
            public override void Write(Utf8JsonWriter writer, FacebookPermissionIEnumerableFacebookDelegationResult model, JsonSerializerOptions options)
            {
                writer.WriteObjectValue(model);
            }

            public override FacebookPermissionIEnumerableFacebookDelegationResult Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // ParseValue takes exactly the one value at the reader's position and advances
                // past it. The using declaration disposes the document once deserialization
                // returns.
                using var document = JsonDocument.ParseValue(ref reader);
                return DeserializeFacebookPermissionIEnumerableFacebookDelegationResult(document.RootElement);
            }
        }
    }
}

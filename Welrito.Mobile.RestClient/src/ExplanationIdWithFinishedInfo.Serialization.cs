/*
 * Converts an ExplanationIdWithFinishedInfo, a GUID plus a flag, to and from JSON with both
 * System.Text.Json and Newtonsoft.Json, using the same two property names on each path. Both
 * fields are written unconditionally. The nested converters in the companion partial send
 * Newtonsoft writes and both kinds of read to these methods.
 */
#nullable disable

using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using Azure;
using Azure.Core;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    public partial class ExplanationIdWithFinishedInfo : Welrito.Mobile.RestClient.Internal.INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary>
        /// Always emits both properties, so an unset instance gives a zero GUID and false.
        /// </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("explanationId"u8);
            writer.WriteStringValue(ExplanationId);
            writer.WritePropertyName("explanationFinished"u8);
            writer.WriteBooleanValue(ExplanationFinished);
            writer.WriteEndObject();
        }

        public void Write(Newtonsoft.Json.JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("explanationId");
            global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.WriteStringValue(writer, this.ExplanationId);
            writer.WritePropertyName("explanationFinished");
            global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.WriteBooleanValue(writer, this.ExplanationFinished);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Unknown properties are skipped and a repeated name keeps its last value; a missing
        /// property leaves Guid.Empty or false rather than failing.
        /// </summary>
        internal static ExplanationIdWithFinishedInfo DeserializeExplanationIdWithFinishedInfo(JsonElement element)
        {
            Guid explanationId = default;
            bool explanationFinished = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("explanationId"u8))
                {
                    // A string that is not a GUID, or a value that is not a string, throws here;
                    // GetBoolean likewise throws for anything but true or false.
                    explanationId = property.Value.GetGuid();
                    continue;
                }
                if (property.NameEquals("explanationFinished"u8))
                {
                    explanationFinished = property.Value.GetBoolean();
                    continue;
                }
            }
            return new ExplanationIdWithFinishedInfo(explanationId, explanationFinished);
        }

        /// <summary>
        /// Runs the same loop over a token tree, with name matching and conversion done by the
        /// compatibility helpers.
        /// </summary>
        internal static ExplanationIdWithFinishedInfo DeserializeExplanationIdWithFinishedInfo(Newtonsoft.Json.Linq.JToken element)
        {
            Guid explanationId = default;
            bool explanationFinished = default;
            foreach (var property in global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.EnumerateObject(element))
            {
                if (global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.NameEquals(property, "explanationId"))
                {
                    explanationId = global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.GetGuid(property.Item2);
                    continue;
                }
                if (global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.NameEquals(property, "explanationFinished"))
                {
                    explanationFinished = global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.GetBoolean(property.Item2);
                    continue;
                }
            }
            // Both overloads end in the public constructor, which accepts any values.
            return new ExplanationIdWithFinishedInfo(explanationId, explanationFinished);
        }
    }
}

/*
 * Maps a pair of picture URI strings to and from JSON objects with the keys pictureWriteUri and
 * pictureReadUri, once for Newtonsoft.Json and once for System.Text.Json. Each library reaches the
 * model through the nested converter named in its own attribute. That converter hands writing to
 * the model's matching Write method and reading to the matching DeserializePictureUrls overload.
 * Both overloads end in the public constructor, so a parsed object that lacks either key fails
 * there instead of producing a half-filled model.
 */
#nullable disable

using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using Azure.Core;
using Newtonsoft.Json.Linq;
using Welrito.Mobile.RestClient.Internal;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    [Newtonsoft.Json.JsonConverter(typeof(PictureUrlsNewtonsoftConverter))]
    [JsonConverter(typeof(PictureUrlsConverter))]
    public class PictureUrls : INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary> Initializes a new instance of <see cref="PictureUrls"/>. </summary>
        /// <exception cref="ArgumentNullException"> <paramref name="pictureWriteUri"/> or <paramref name="pictureReadUri"/> is null. </exception>
        public PictureUrls(string pictureWriteUri, string pictureReadUri)
        {
            // Both URIs are required, and these checks also run during deserialization, because
            // both DeserializePictureUrls overloads build their result through this constructor.
            if (pictureWriteUri == null)
            {
                throw new ArgumentNullException(nameof(pictureWriteUri));
            }
            if (pictureReadUri == null)
            {
                throw new ArgumentNullException(nameof(pictureReadUri));
            }

            PictureWriteUri = pictureWriteUri;
            PictureReadUri = pictureReadUri;
        }

        /// <summary>
        /// The setters do not repeat the constructor's null checks, so a null assigned after
        /// construction is passed as is to WriteStringValue.
        /// </summary>
        public string PictureWriteUri { get; set; }
        public string PictureReadUri { get; set; }
        /// <summary>
        /// Writes both keys unconditionally and in a fixed order. The key spellings must match
        /// IUtf8JsonSerializable.Write and both deserializers, or a round trip loses values.
        /// </summary>
        public void Write(Newtonsoft.Json.JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("pictureWriteUri");
            writer.WriteStringValue(PictureWriteUri);
            writer.WritePropertyName("pictureReadUri");
            writer.WriteStringValue(PictureReadUri);
            writer.WriteEndObject();
        }

        internal static PictureUrls DeserializePictureUrls(JToken element)
        {
            string pictureWriteUri = default;
            string pictureReadUri = default;
            // Unrecognized keys fall through both checks and are skipped. If a key appears twice,
            // the later value overwrites the earlier one.
            foreach (var property in ((JToken)element).EnumerateObject())
            {
                if (property.NameEquals("pictureWriteUri"))
                {
                    pictureWriteUri = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("pictureReadUri"))
                {
                    pictureReadUri = property.Item2.GetString();
                    continue;
                }
            }
            // A missing key leaves its local at null, so the constructor throws
            // ArgumentNullException; for example, {"pictureReadUri":"r"} fails on pictureWriteUri.
            return new PictureUrls(pictureWriteUri, pictureReadUri);
        }

        /// <summary>
        /// This explicit implementation is reachable only through an IUtf8JsonSerializable
        /// reference and mirrors the Newtonsoft Write key for key.
        /// </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("pictureWriteUri");
            writer.WriteStringValue(PictureWriteUri);
            writer.WritePropertyName("pictureReadUri");
            writer.WriteStringValue(PictureReadUri);
            writer.WriteEndObject();
        }

        internal static PictureUrls DeserializePictureUrls(JsonElement element)
        {
            string pictureWriteUri = default;
            string pictureReadUri = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("pictureWriteUri"))
                {
                    pictureWriteUri = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("pictureReadUri"))
                {
                    // A JSON null here makes GetString return null, which the constructor then
                    // rejects just like a missing key.
                    pictureReadUri = property.Value.GetString();
                    continue;
                }
            }
            return new PictureUrls(pictureWriteUri, pictureReadUri);
        }
        internal class PictureUrlsNewtonsoftConverter : Newtonsoft.Json.JsonConverter<PictureUrls>
        {
            public override void WriteJson(Newtonsoft.Json.JsonWriter writer, PictureUrls model, Newtonsoft.Json.JsonSerializer options)
            {
                if(model is null)
                    writer.WriteNull();
                else
                    model.Write(writer);
            }

            public override PictureUrls ReadJson(Newtonsoft.Json.JsonReader reader, System.Type typeToConvert, PictureUrls existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                // A JSON null maps to a null model, mirroring WriteJson. existingValue is ignored,
                // so every read builds a new instance.
                if (reader.TokenType == Newtonsoft.Json.JsonToken.Null)
                    return null;
                // JObject.Load requires the reader to sit on an object, so an array fails here.
                return DeserializePictureUrls(Newtonsoft.Json.Linq.JObject.Load(reader));
            }
        }
        /// <summary>
        /// Custom Serializer for serializing PictureUrls using System.Text.Json.
        /// </summary>
        internal class PictureUrlsConverter : JsonConverter<PictureUrls>
        {
            /// <summary>
            /// By default, System.Text.Json does not call a reference-type converter for null
            /// values, so this method has no null branch, unlike WriteJson.
            /// </summary>
            public override void Write(Utf8JsonWriter writer, PictureUrls model, JsonSerializerOptions options)
            {
                writer.WriteObjectValue(model);
            }

            public override PictureUrls Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // ParseValue consumes exactly one complete JSON value and leaves the reader after
                // it. The document is disposed only once the model has been built from its root.
                using var document = JsonDocument.ParseValue(ref reader);
                return DeserializePictureUrls(document.RootElement);
            }
        }
    }
}

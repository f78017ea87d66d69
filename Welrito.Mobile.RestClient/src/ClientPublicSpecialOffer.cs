/*
 * Maps a special offer, with two names, a validity window and four image URLs, to and from JSON
 * for both Newtonsoft.Json and System.Text.Json. Attributes on the class send each library to a
 * nested converter: the Newtonsoft one calls the public Write and the JToken deserializer, and the
 * System.Text.Json one parses a value into a JsonDocument and calls the JsonElement deserializer.
 * Both dates are written and read with the round-trip "O" format, which keeps the offset. The
 * class has only its validating constructor, so deserialized data must carry all six strings or
 * construction throws.
 */
using Azure.Core;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Welrito.Mobile.RestClient.Internal;
using System;
using System.Text.Json;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    /// <summary> A special offer. </summary>
    [JsonConverter(typeof(ClientPublicSpecialOfferNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(ClientPublicSpecialOfferConverter))]
    public class ClientPublicSpecialOffer : Welrito.Mobile.RestClient.Internal.INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary>
        /// Initializes a new instance of <see cref="ClientPublicSpecialOffer"/>.
        /// </summary>
        /// <exception cref="ArgumentNullException"> <paramref name="internalName"/>, <paramref name="localizedName"/>, <paramref name="imageUrl"/>, <paramref name="smallImageUrl"/>, <paramref name="imageUrl2"/> or <paramref name="smallImageUrl2"/> is null. </exception>
        public ClientPublicSpecialOffer(string internalName, string localizedName, DateTimeOffset validFrom, DateTimeOffset validTo, string imageUrl, string smallImageUrl, string imageUrl2, string smallImageUrl2)
        {
            // The six strings are checked in parameter order, so with several nulls the exception
            // names the first; the two DateTimeOffset arguments are value types and are not
            // checked, and nothing here requires validFrom to come before validTo.
            if (internalName == null)
            {
                throw new ArgumentNullException(nameof(internalName));
            }
            if (localizedName == null)
            {
                throw new ArgumentNullException(nameof(localizedName));
            }
            if (imageUrl == null)
            {
                throw new ArgumentNullException(nameof(imageUrl));
            }
            if (smallImageUrl == null)
            {
                throw new ArgumentNullException(nameof(smallImageUrl));
            }
            if (imageUrl2 == null)
            {
                throw new ArgumentNullException(nameof(imageUrl2));
            }
            if (smallImageUrl2 == null)
            {
                throw new ArgumentNullException(nameof(smallImageUrl2));
            }

            // Fields are assigned only after every check has passed, so a failing call never
            // produces a partly filled object.
            InternalName = internalName;
            LocalizedName = localizedName;
            ValidFrom = validFrom;
            ValidTo = validTo;
            ImageUrl = imageUrl;
            SmallImageUrl = smallImageUrl;
            ImageUrl2 = imageUrl2;
            SmallImageUrl2 = smallImageUrl2;
        }

        /// <summary>
        /// Setters do not validate, so a null assigned after construction bypasses the
        /// constructor's checks and reaches Write as it is.
        /// </summary>
        public string InternalName { get; set; }
        public string LocalizedName { get; set; }
        /// <summary>
        /// Unlike the strings, the dates can never be null; when a payload omits them they stay at
        /// default(DateTimeOffset), which the constructor accepts.
        /// </summary>
        public DateTimeOffset ValidFrom { get; set; }
        public DateTimeOffset ValidTo { get; set; }
        public string ImageUrl { get; set; }
        public string SmallImageUrl { get; set; }
        public string ImageUrl2 { get; set; }
        public string SmallImageUrl2 { get; set; }
        /// <summary>
        /// Emits the eight properties in a fixed order; both dates use the "O" specifier so that
        /// the deserializers, which read with the same specifier, get the same instant and offset
        /// back.
        /// </summary>
        public void Write(JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("internalName");
            writer.WriteStringValue(InternalName);
            writer.WritePropertyName("localizedName");
            writer.WriteStringValue(LocalizedName);
            writer.WritePropertyName("validFrom");
            writer.WriteStringValue(ValidFrom, "O");
            writer.WritePropertyName("validTo");
            writer.WriteStringValue(ValidTo, "O");
            writer.WritePropertyName("imageUrl");
            writer.WriteStringValue(ImageUrl);
            writer.WritePropertyName("smallImageUrl");
            writer.WriteStringValue(SmallImageUrl);
            writer.WritePropertyName("imageUrl2");
            writer.WriteStringValue(ImageUrl2);
            writer.WritePropertyName("smallImageUrl2");
            writer.WriteStringValue(SmallImageUrl2);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Collects the eight known properties by name and ignores any other; a repeated name keeps
        /// its last value since each match overwrites the local. Because it ends in the public
        /// constructor, a payload missing any of the six string properties throws
        /// ArgumentNullException rather than returning a partial offer.
        /// </summary>
        internal static ClientPublicSpecialOffer DeserializeClientPublicSpecialOffer(JToken element)
        {
            string internalName = null;
            string localizedName = null;
            DateTimeOffset validFrom = default;
            DateTimeOffset validTo = default;
            string imageUrl = null;
            string smallImageUrl = null;
            string imageUrl2 = null;
            string smallImageUrl2 = null;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("internalName"))
                {
                    internalName = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("localizedName"))
                {
                    localizedName = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("validFrom"))
                {
                    // Read with the same "O" specifier that Write uses; the two are paired, so a
                    // format change must be made in the writers and readers together.
                    validFrom = property.Item2.GetDateTimeOffset("O");
                    continue;
                }
                if (property.NameEquals("validTo"))
                {
                    validTo = property.Item2.GetDateTimeOffset("O");
                    continue;
                }
                if (property.NameEquals("imageUrl"))
                {
                    imageUrl = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("smallImageUrl"))
                {
                    smallImageUrl = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("imageUrl2"))
                {
                    imageUrl2 = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("smallImageUrl2"))
                {
                    smallImageUrl2 = property.Item2.GetString();
                    continue;
                }
            }
            // Example: a payload with all six strings but no validTo yields an offer whose ValidTo
            // is default(DateTimeOffset), while one lacking imageUrl2 throws ArgumentNullException
            // naming imageUrl2.
            return new ClientPublicSpecialOffer(internalName, localizedName, validFrom, validTo, imageUrl, smallImageUrl, imageUrl2, smallImageUrl2);
        }

        /// <summary>
        /// Explicit IUtf8JsonSerializable implementation, reachable only through that interface; it
        /// mirrors the Newtonsoft Write property for property, so the two must be edited together.
        /// </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("internalName");
            writer.WriteStringValue(InternalName);
            writer.WritePropertyName("localizedName");
            writer.WriteStringValue(LocalizedName);
            writer.WritePropertyName("validFrom");
            writer.WriteStringValue(ValidFrom, "O");
            writer.WritePropertyName("validTo");
            writer.WriteStringValue(ValidTo, "O");
            writer.WritePropertyName("imageUrl");
            writer.WriteStringValue(ImageUrl);
            writer.WritePropertyName("smallImageUrl");
            writer.WriteStringValue(SmallImageUrl);
            writer.WritePropertyName("imageUrl2");
            writer.WriteStringValue(ImageUrl2);
            writer.WritePropertyName("smallImageUrl2");
            writer.WriteStringValue(SmallImageUrl2);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Same rules as the JToken overload; a JSON null in a string property reads as null
        /// through GetString and then fails the constructor's check, and a non-string value makes
        /// GetString throw.
        /// </summary>
        internal static ClientPublicSpecialOffer DeserializeClientPublicSpecialOffer(JsonElement element)
        {
            string internalName = null;
            string localizedName = null;
            DateTimeOffset validFrom = default;
            DateTimeOffset validTo = default;
            string imageUrl = null;
            string smallImageUrl = null;
            string imageUrl2 = null;
            string smallImageUrl2 = null;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("internalName"))
                {
                    internalName = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("localizedName"))
                {
                    localizedName = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("validFrom"))
                {
                    // The "O" specifier here must stay identical to the one used when writing
                    // validFrom, or values this class writes may not read back.
                    validFrom = property.Value.GetDateTimeOffset("O");
                    continue;
                }
                if (property.NameEquals("validTo"))
                {
                    validTo = property.Value.GetDateTimeOffset("O");
                    continue;
                }
                if (property.NameEquals("imageUrl"))
                {
                    imageUrl = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("smallImageUrl"))
                {
                    smallImageUrl = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("imageUrl2"))
                {
                    imageUrl2 = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("smallImageUrl2"))
                {
                    smallImageUrl2 = property.Value.GetString();
                    continue;
                }
            }
            return new ClientPublicSpecialOffer(internalName, localizedName, validFrom, validTo, imageUrl, smallImageUrl, imageUrl2, smallImageUrl2);
        }

        internal class ClientPublicSpecialOfferNewtonsoftConverter : JsonConverter<ClientPublicSpecialOffer>
        {
            /// <summary>
            /// A null model is written as a JSON null instead of being passed to Write, which would
            /// dereference it.
            /// </summary>
            public override void WriteJson(JsonWriter writer, ClientPublicSpecialOffer model, Newtonsoft.Json.JsonSerializer options)
            {
                if (model == null)
                {
                    writer.WriteNull();
                    return;
                }
                model.Write(writer);
            }

            #region Implementation of JsonConverter<ClientPublicSpecialOffer>

            /// <summary>
            /// existingValue and hasExistingValue are not used; each call returns a new offer built
            /// by the JToken deserializer.
            /// </summary>
            public override ClientPublicSpecialOffer ReadJson(JsonReader reader, Type typeToConvert, ClientPublicSpecialOffer existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                // A JSON null comes back as null; JObject.Load throws on any other non-object value.
                if (reader.TokenType == JsonToken.Null)
                {
                    return null;
                }
                JToken token = JObject.Load(reader);
                return DeserializeClientPublicSpecialOffer(token);
            }
            #endregion
        }

        /// <inheritdoc/>
        internal class ClientPublicSpecialOfferConverter : System.Text.Json.Serialization.JsonConverter<ClientPublicSpecialOffer>
        {
            /// <summary>
            /// By default System.Text.Json writes null itself for a null reference and does not
            /// call the converter for it, so the model is passed straight on.
            /// </summary>
            public override void Write(Utf8JsonWriter writer, ClientPublicSpecialOffer model, JsonSerializerOptions options)
            {
                writer.WriteObjectValue(model);
            }

            #region Implementation of System.Text.Json.Serialization.JsonConverter<ClientPublicSpecialOffer>

            public override ClientPublicSpecialOffer Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                using JsonDocument document = JsonDocument.ParseValue(ref reader);
                // ParseValue consumes exactly one JSON value and leaves the reader after it; the
                // offer holds only new strings and value-type dates, so nothing in it refers to
                // the document the using statement disposes.
                return DeserializeClientPublicSpecialOffer(document.RootElement);
            }
            #endregion
        }
    }
}

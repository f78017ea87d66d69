/*
 * Gives AppVersionCheckResponse two parallel JSON paths, one for System.Text.Json and one for
 * Newtonsoft, that write and read the same three camel-case properties. Writing goes through the
 * two Write methods. Each of them writes a property only when Optional.IsDefined accepts it, and
 * then writes either its value or an explicit null. Both converters load the whole value first, as
 * a JObject or a JsonDocument, and pass it to the matching DeserializeAppVersionCheckResponse
 * overload. The property names must therefore stay in step across all four code paths.
 */
using System;
using System.Text.Json;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Welrito.Mobile.RestClient.Internal;
using Azure.Core;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    [JsonConverter(typeof(AppVersionCheckResponseNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(AppVersionCheckResponseConverter))]
    public partial class AppVersionCheckResponse: INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary>
        /// The property names written here must match the names read by
        /// DeserializeAppVersionCheckResponse; renaming only one side makes a round trip lose that
        /// field. Each value is read through .Value only inside the branch that has already ruled
        /// out null.
        /// </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            if (Optional.IsDefined(NewerVersionAvailable))
            {
                if (NewerVersionAvailable != null)
                {
                    writer.WritePropertyName("newerVersionAvailable");
                    writer.WriteBooleanValue(NewerVersionAvailable.Value);
                }
                else
                {
                    writer.WriteNull("newerVersionAvailable");
                }
            }
            if (Optional.IsDefined(NewerVersionMandatory))
            {
                if (NewerVersionMandatory != null)
                {
                    writer.WritePropertyName("newerVersionMandatory");
                    writer.WriteBooleanValue(NewerVersionMandatory.Value);
                }
                else
                {
                    writer.WriteNull("newerVersionMandatory");
                }
            }
            if (Optional.IsDefined(NewVersionUrl))
            {
                if (NewVersionUrl != null)
                {
                    writer.WritePropertyName("newVersionUrl");
                    writer.WriteStringValue(NewVersionUrl);
                }
                else
                {
                    writer.WriteNull("newVersionUrl");
                }
            }
            writer.WriteEndObject();
        }

        /// <summary>
        /// Newtonsoft counterpart of the Utf8JsonWriter method above, writing the same names in the
        /// same order, so a change to one must be copied to the other.
        /// </summary>
        public void Write(JsonWriter writer)
        {
            writer.WriteStartObject();
            if (Optional.IsDefined(NewerVersionAvailable))
            {
                if (NewerVersionAvailable != null)
                {
                    writer.WritePropertyName("newerVersionAvailable");
                    writer.WriteBooleanValue(NewerVersionAvailable.Value);
                }
                else
                {
                    writer.WriteNull("newerVersionAvailable");
                }
            }
            if (Optional.IsDefined(NewerVersionMandatory))
            {
                if (NewerVersionMandatory != null)
                {
                    writer.WritePropertyName("newerVersionMandatory");
                    writer.WriteBooleanValue(NewerVersionMandatory.Value);
                }
                else
                {
                    writer.WriteNull("newerVersionMandatory");
                }
            }
            if (Optional.IsDefined(NewVersionUrl))
            {
                if (NewVersionUrl != null)
                {
                    writer.WritePropertyName("newVersionUrl");
                    writer.WriteStringValue(NewVersionUrl);
                }
                else
                {
                    writer.WriteNull("newVersionUrl");
                }
            }
            writer.WriteEndObject();
        }

        internal class AppVersionCheckResponseNewtonsoftConverter : JsonConverter<AppVersionCheckResponse>
        {
            /// <summary>
            /// A null model is written as a JSON null token rather than an empty object, so reading
            /// it back through ReadJson gives null again.
            /// </summary>
            public override void WriteJson(JsonWriter writer, AppVersionCheckResponse model, Newtonsoft.Json.JsonSerializer options)
            {
                if (model == null)
                {
                    writer.WriteNull();
                    return;
                }
                ((INewtonsoftJsonSerializable)model).Write(writer);
            }
            /// <summary>
            /// The complete object is loaded into memory before it is mapped, so the order of
            /// properties in the input does not matter.
            /// </summary>
            public override AppVersionCheckResponse ReadJson(JsonReader reader, Type typeToConvert, AppVersionCheckResponse existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                if (reader.TokenType == JsonToken.Null)
                {
                    return null;
                }
                // JObject.Load needs the reader to be on an object; an array here throws.
                var json = JObject.Load(reader);
                return DeserializeAppVersionCheckResponse(json);
            }
        }
        internal class AppVersionCheckResponseConverter : System.Text.Json.Serialization.JsonConverter<AppVersionCheckResponse>
        {
            public override void Write(Utf8JsonWriter writer, AppVersionCheckResponse model, JsonSerializerOptions options)
            {
                writer.WriteObjectValue(model);
            }
            public override AppVersionCheckResponse Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // ParseValue reads exactly one JSON value and advances the reader past it, as a
                // System.Text.Json converter must. The document is disposed on return, after the
                // bools and the string have been read out of it.
                using var document = JsonDocument.ParseValue(ref reader);
                return DeserializeAppVersionCheckResponse(document.RootElement);
            }
        }
    }
}

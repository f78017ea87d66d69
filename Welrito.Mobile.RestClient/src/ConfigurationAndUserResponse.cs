using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using Azure.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Welrito.Mobile.RestClient.Internal;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    /// <summary> The requesting user together with the configuration relevant to this client. </summary>
    [Newtonsoft.Json.JsonConverter(typeof(ConfigurationAndUserResponseNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(ConfigurationAndUserResponseConverter))]
    public class ConfigurationAndUserResponse : INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary> Initializes a new instance of ConfigurationAndUserResponse. </summary>
        /// <param name="user"> The user object that belongs to the request this response is related to. </param>
        /// <param name="userCreated"> Whether the "user" was freshly created or already existed. </param>
        /// <param name="configuration"> Configuration settings relevant to this client. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="user"/> or <paramref name="configuration"/> is null. </exception>
        public ConfigurationAndUserResponse(User user, bool userCreated, Configuration configuration)
        {
            // These checks also run for deserialized instances, because both deserializers call
            // this constructor. A payload missing "user" or "configuration", or carrying null for
            // either, therefore ends in ArgumentNullException.
            if (user == null)
            {
                throw new ArgumentNullException(nameof(user));
            }
            if (configuration == null)
            {
                throw new ArgumentNullException(nameof(configuration));
            }

            User = user;
            UserCreated = userCreated;
            Configuration = configuration;
        }

        /// <summary> The user object that belongs to the request this response is related to. </summary>
        public User User { get; set; }
        /// <summary> Whether the "user" was freshly created or already existed. </summary>
        public bool UserCreated { get; set; }
        /// <summary> Configuration settings relevant to this client. </summary>
        public Configuration Configuration { get; set; }

        /// <summary> Internal. </summary>
        public void Write(JsonWriter writer)
        {
            // The property order and names must match IUtf8JsonSerializable.Write below, so that
            // both libraries emit the same payload.
            writer.WriteStartObject();
            writer.WritePropertyName("user");
            writer.WriteObjectValue(User);
            writer.WritePropertyName("userCreated");
            writer.WriteBooleanValue(UserCreated);
            writer.WritePropertyName("configuration");
            writer.WriteObjectValue(Configuration);
            writer.WriteEndObject();
        }

        internal static ConfigurationAndUserResponse DeserializeConfigurationAndUserResponse(JToken element)
        {
            // A missing "userCreated" stays false. A missing "user" or "configuration" stays null
            // and is rejected by the constructor.
            User user = default;
            bool userCreated = default;
            Configuration configuration = default;
            // Unknown properties are skipped. If a name repeats, the last occurrence wins.
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("user"))
                {
                    user = User.DeserializeUser(property.Item2);
                    continue;
                }
                if (property.NameEquals("userCreated"))
                {
                    userCreated = property.Item2.GetBoolean();
                    continue;
                }
                if (property.NameEquals("configuration"))
                {
                    // The nested configuration goes through the internal Configuration
                    // constructor, so its own androidDevicesWithCpuFallback may still be null.
                    configuration = Configuration.DeserializeConfiguration(property.Item2);
                    continue;
                }
            }
            // The public constructor is used on purpose, so its null checks apply to parsed input
            // as well.
            return new ConfigurationAndUserResponse(user, userCreated, configuration);
        }

        /// <summary> Internal. </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            // This must stay identical in structure to Write(JsonWriter) above.
            writer.WriteStartObject();
            writer.WritePropertyName("user");
            writer.WriteObjectValue(User);
            writer.WritePropertyName("userCreated");
            writer.WriteBooleanValue(UserCreated);
            writer.WritePropertyName("configuration");
            writer.WriteObjectValue(Configuration);
            writer.WriteEndObject();
        }

        /// <summary>
        /// System.Text.Json counterpart of the JToken overload, with the same defaults and the same
        /// constructor checks.
        /// </summary>
        internal static ConfigurationAndUserResponse DeserializeConfigurationAndUserResponse(JsonElement element)
        {
            User user = default;
            bool userCreated = default;
            Configuration configuration = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("user"))
                {
                    user = User.DeserializeUser(property.Value);
                    continue;
                }
                if (property.NameEquals("userCreated"))
                {
                    userCreated = property.Value.GetBoolean();
                    continue;
                }
                if (property.NameEquals("configuration"))
                {
                    configuration = Configuration.DeserializeConfiguration(property.Value);
                    continue;
                }
            }
            return new ConfigurationAndUserResponse(user, userCreated, configuration);
        }

        internal class ConfigurationAndUserResponseNewtonsoftConverter : Newtonsoft.Json.JsonConverter<ConfigurationAndUserResponse>
        {
            public override void WriteJson(JsonWriter writer, ConfigurationAndUserResponse model, Newtonsoft.Json.JsonSerializer options)
            {
                // A null model becomes a JSON null rather than an empty object.
                if (model is null)
                    writer.WriteNull();
                else
                    model.Write(writer);
            }

            public override ConfigurationAndUserResponse ReadJson(JsonReader reader, Type typeToConvert, ConfigurationAndUserResponse existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                if (reader.TokenType == JsonToken.Null)
                    return null;
                // JObject.Load requires the current token to be an object. A JSON null is
                // turned into a null result above.
                var document = JObject.Load(reader);
                return DeserializeConfigurationAndUserResponse(document);
            }
        }

        internal class ConfigurationAndUserResponseConverter : System.Text.Json.Serialization.JsonConverter<ConfigurationAndUserResponse>
        {
            public override void Write(Utf8JsonWriter writer, ConfigurationAndUserResponse model, JsonSerializerOptions options)
            {
                writer.WriteObjectValue(model);
            }

            public override ConfigurationAndUserResponse Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // The document is disposed when this method returns, so the returned model must
                // not hold on to any JsonElement from it.
                using var document = JsonDocument.ParseValue(ref reader);
                return DeserializeConfigurationAndUserResponse(document.RootElement);
            }
        }
    }
}

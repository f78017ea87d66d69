using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using Azure;
using Azure.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Welrito.Mobile.RestClient.Internal;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    /// <summary> Configuration-information per user. </summary>
    [Newtonsoft.Json.JsonConverter(typeof(ConfigurationNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(ConfigurationConverter))]
    public class Configuration : INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary> Initializes a new instance of Configuration. </summary>
        /// <param name="storageAuthenticationTimeoutInMinutes"> Token timeout for loading cache. </param>
        /// <param name="clientCacheActive"> All id-based types that are cached should use cache control headers on the client side. </param>
        /// <param name="absoluteClientCacheExpirationInSeconds"> Absolute lifetime of a client cached object. </param>
        /// <param name="welcomeOfferDurationInHours"> Duration of a welcome offer. </param>
        /// <param name="challengeHistoryLimit"> History limit of regular challenge scores. </param>
        /// <param name="profileChallengeHistoryLimit"> History limit of profile card challenge scores. </param>
        /// <param name="lessonBookingSupported"> Whether lesson booking and related features are available. </param>
        /// <param name="dailyPlayTimeGoalInSeconds"> Daily play time goal, as used in the lesson booking dialog. </param>
        /// <param name="weeklyGoalNumberOfDays"> Weekly goal in days, as used in the lesson booking dialog. </param>
        /// <param name="videoSeriesEnabled"> Whether a trial video series is available for exploration. </param>
        /// <param name="welcomeOfferDurationInSeconds"> Duration of the welcome special offer. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="androidDevicesWithCpuFallback"/> is null. </exception>
        public Configuration(int storageAuthenticationTimeoutInMinutes, bool clientCacheActive, int absoluteClientCacheExpirationInSeconds, int asyncReloadClientCacheExpirationInSeconds, AndroidDevicesWithCpuFallback androidDevicesWithCpuFallback, int welcomeOfferDurationInHours, int challengeHistoryLimit, int profileChallengeHistoryLimit, bool lessonBookingSupported, int dailyPlayTimeGoalInSeconds, int weeklyGoalNumberOfDays, bool videoSeriesEnabled, int welcomeOfferDurationInSeconds)
        {
            // Only the public constructor checks this. The internal one used by deserialization
            // accepts whatever the payload supplied.
            if (androidDevicesWithCpuFallback == null)
            {
                throw new ArgumentNullException(nameof(androidDevicesWithCpuFallback));
            }

            // Every other argument is a value type, so it is stored as given. No range is
            // enforced: a zero or negative timeout, limit or goal passes through unchanged.
            StorageAuthenticationTimeoutInMinutes = storageAuthenticationTimeoutInMinutes;
            ClientCacheActive = clientCacheActive;
            AbsoluteClientCacheExpirationInSeconds = absoluteClientCacheExpirationInSeconds;
            AsyncReloadClientCacheExpirationInSeconds = asyncReloadClientCacheExpirationInSeconds;
            AndroidDevicesWithCpuFallback = androidDevicesWithCpuFallback;
            WelcomeOfferDurationInHours = welcomeOfferDurationInHours;
            ChallengeHistoryLimit = challengeHistoryLimit;
            ProfileChallengeHistoryLimit = profileChallengeHistoryLimit;
            LessonBookingSupported = lessonBookingSupported;
            DailyPlayTimeGoalInSeconds = dailyPlayTimeGoalInSeconds;
            WeeklyGoalNumberOfDays = weeklyGoalNumberOfDays;
            VideoSeriesEnabled = videoSeriesEnabled;
            WelcomeOfferDurationInSeconds = welcomeOfferDurationInSeconds;
        }

        /// <summary> Initializes a new instance of Configuration. </summary>
        /// <param name="storageAuthenticationTimeoutInMinutes"> Token timeout for loading cache. </param>
        /// <param name="clientCacheActive"> All id-based types that are cached should use cache control headers on the client side. </param>
        /// <param name="absoluteClientCacheExpirationInSeconds"> Absolute lifetime of a client cached object. </param>
        /// <param name="clientLogLevel"> log level to use for the client (only mobile). </param>
        /// <param name="welcomeOfferDurationInHours"> Duration of a welcome offer. </param>
        /// <param name="challengeHistoryLimit"> History limit of regular challenge scores. </param>
        /// <param name="profileChallengeHistoryLimit"> History limit of profile card challenge scores. </param>
        /// <param name="lessonBookingSupported"> Whether lesson booking and related features are available. </param>
        /// <param name="dailyPlayTimeGoalInSeconds"> Daily play time goal, as used in the lesson booking dialog. </param>
        /// <param name="weeklyGoalNumberOfDays"> Weekly goal in days, as used in the lesson booking dialog. </param>
        /// <param name="videoSeriesEnabled"> Whether a trial video series is available for exploration. </param>
        /// <param name="welcomeOfferDurationInSeconds"> Duration of the welcome special offer. </param>
        internal Configuration(int storageAuthenticationTimeoutInMinutes, bool clientCacheActive, int absoluteClientCacheExpirationInSeconds, int asyncReloadClientCacheExpirationInSeconds, AndroidDevicesWithCpuFallback androidDevicesWithCpuFallback, string clientLogLevel, int welcomeOfferDurationInHours, int challengeHistoryLimit, int profileChallengeHistoryLimit, bool lessonBookingSupported, int dailyPlayTimeGoalInSeconds, int weeklyGoalNumberOfDays, bool videoSeriesEnabled, int welcomeOfferDurationInSeconds)
        {
            // This constructor does no null check, so a payload without
            // "androidDevicesWithCpuFallback" yields an instance whose
            // AndroidDevicesWithCpuFallback is null.
            StorageAuthenticationTimeoutInMinutes = storageAuthenticationTimeoutInMinutes;
            ClientCacheActive = clientCacheActive;
            AbsoluteClientCacheExpirationInSeconds = absoluteClientCacheExpirationInSeconds;
            AsyncReloadClientCacheExpirationInSeconds = asyncReloadClientCacheExpirationInSeconds;
            AndroidDevicesWithCpuFallback = androidDevicesWithCpuFallback;
            // ClientLogLevel is set only here. Instances built with the public constructor keep it
            // at null.
            ClientLogLevel = clientLogLevel;
            WelcomeOfferDurationInHours = welcomeOfferDurationInHours;
            ChallengeHistoryLimit = challengeHistoryLimit;
            ProfileChallengeHistoryLimit = profileChallengeHistoryLimit;
            LessonBookingSupported = lessonBookingSupported;
            DailyPlayTimeGoalInSeconds = dailyPlayTimeGoalInSeconds;
            WeeklyGoalNumberOfDays = weeklyGoalNumberOfDays;
            VideoSeriesEnabled = videoSeriesEnabled;
            WelcomeOfferDurationInSeconds = welcomeOfferDurationInSeconds;
        }

        /// <summary> Token timeout for loading cache. </summary>
        public int StorageAuthenticationTimeoutInMinutes { get; set; }
        /// <summary> All id-based types that are cached should use cache control headers on the client side. </summary>
        public bool ClientCacheActive { get; set; }
        /// <summary> Absolute lifetime of a client cached object. </summary>
        public int AbsoluteClientCacheExpirationInSeconds { get; set; }
        /// <summary> Lifetime of a client cached object before an automatic update is initiated. </summary>
        public int AsyncReloadClientCacheExpirationInSeconds { get; set; }
        public AndroidDevicesWithCpuFallback AndroidDevicesWithCpuFallback { get; set; }
        /// <summary> log level to use for the client (only mobile). </summary>
        public string ClientLogLevel { get; set; }
        /// <summary> Duration of a welcome offer. </summary>
        public int WelcomeOfferDurationInHours { get; set; }
        /// <summary> History limit of regular challenge scores. </summary>
        public int ChallengeHistoryLimit { get; set; }
        /// <summary> History limit of profile card challenge scores. </summary>
        public int ProfileChallengeHistoryLimit { get; set; }
        /// <summary> Whether lesson booking and related features are available. </summary>
        public bool LessonBookingSupported { get; set; }
        /// <summary> Daily play time goal, as used in the lesson booking dialog. </summary>
        public int DailyPlayTimeGoalInSeconds { get; set; }
        /// <summary> Weekly goal in days, as used in the lesson booking dialog. </summary>
        public int WeeklyGoalNumberOfDays { get; set; }
        /// <summary> Whether a trial video series is available for exploration. </summary>
        public bool VideoSeriesEnabled { get; set; }
        /// <summary> Duration of the welcome special offer. </summary>
        public int WelcomeOfferDurationInSeconds { get; set; }
        /// <summary> Whether the opt-in free trial paywall is shown in onboarding. </summary>
        public bool FeatureFlagEnabled { get; set; }

        /// <summary> Delay before a play session starts by itself, in milliseconds; null starts it at once. </summary>
        public int? InitDelayAfterAutostartMillis { get; set; }

        /// <summary> Internal. </summary>
        public void Write(JsonWriter writer)
        {
            // The property names and order here must stay in step with IUtf8JsonSerializable.Write
            // below, so that both JSON libraries produce the same payload.
            writer.WriteStartObject();
            writer.WritePropertyName("storageAuthenticationTimeoutInMinutes");
            writer.WriteNumberValue(StorageAuthenticationTimeoutInMinutes);
            writer.WritePropertyName("clientCacheActive");
            writer.WriteBooleanValue(ClientCacheActive);
            writer.WritePropertyName("absoluteClientCacheExpirationInSeconds");
            writer.WriteNumberValue(AbsoluteClientCacheExpirationInSeconds);
            writer.WritePropertyName("asyncReloadClientCacheExpirationInSeconds");
            writer.WriteNumberValue(AsyncReloadClientCacheExpirationInSeconds);
            writer.WritePropertyName("androidDevicesWithCpuFallback");
            writer.WriteObjectValue(AndroidDevicesWithCpuFallback);
            // clientLogLevel is the only member written conditionally. Every other property is
            // always written, including zero and false values.
            if (Optional.IsDefined(ClientLogLevel))
            {
                // When the value is null, this branch writes an explicit JSON null instead of a
                // string.
                if (ClientLogLevel != null)
                {
                    writer.WritePropertyName("clientLogLevel");
                    writer.WriteStringValue(ClientLogLevel);
                }
                else
                {
                    writer.WriteNull("clientLogLevel");
                }
            }
            writer.WritePropertyName("welcomeOfferDurationInHours");
            writer.WriteNumberValue(WelcomeOfferDurationInHours);
            writer.WritePropertyName("challengeHistoryLimit");
            writer.WriteNumberValue(ChallengeHistoryLimit);
            writer.WritePropertyName("profileChallengeHistoryLimit");
            writer.WriteNumberValue(ProfileChallengeHistoryLimit);
            writer.WritePropertyName("lessonBookingSupported");
            writer.WriteBooleanValue(LessonBookingSupported);
            writer.WritePropertyName("dailyPlayTimeGoalInSeconds");
            writer.WriteNumberValue(DailyPlayTimeGoalInSeconds);
            writer.WritePropertyName("weeklyGoalNumberOfDays");
            writer.WriteNumberValue(WeeklyGoalNumberOfDays);
            writer.WritePropertyName("videoSeriesEnabled");
            writer.WriteBooleanValue(VideoSeriesEnabled);
            writer.WritePropertyName("welcomeOfferDurationInSeconds");
            writer.WriteNumberValue(WelcomeOfferDurationInSeconds);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Newtonsoft counterpart of the JsonElement overload below. Both must recognise the same
        /// property names and apply the same null handling.
        /// </summary>
        internal static Configuration DeserializeConfiguration(JToken element)
        {
            // Each local starts at its default, 0, false or null. A property absent from the
            // payload therefore arrives as that default rather than failing. For example, a
            // payload without "weeklyGoalNumberOfDays" gives WeeklyGoalNumberOfDays == 0.
            int storageAuthenticationTimeoutInMinutes = default;
            bool clientCacheActive = default;
            int absoluteClientCacheExpirationInSeconds = default;
            int asyncReloadClientCacheExpirationInSeconds = default;
            AndroidDevicesWithCpuFallback androidDevicesWithCpuFallback = default;
            // Optional<string> is used so that a missing "clientLogLevel" can be told apart from
            // one that is present.
            Optional<string> clientLogLevel = default;
            int welcomeOfferDurationInHours = default;
            int challengeHistoryLimit = default;
            int profileChallengeHistoryLimit = default;
            bool lessonBookingSupported = default;
            int dailyPlayTimeGoalInSeconds = default;
            int weeklyGoalNumberOfDays = default;
            bool videoSeriesEnabled = default;
            int welcomeOfferDurationInSeconds = default;
            bool featureFlagEnabled = default;
            int? initDelayAfterAutostartMillis = default;
            // Names are matched one by one and unknown properties are skipped. If a name repeats,
            // the last occurrence wins, because each match overwrites the local.
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("storageAuthenticationTimeoutInMinutes"))
                {
                    // A value that is not an integer in the Int32 range makes this read fail, and
                    // so does a null value. Only clientLogLevel tolerates JSON null.
                    storageAuthenticationTimeoutInMinutes = property.Item2.GetInt32();
                    continue;
                }
                if (property.NameEquals("clientCacheActive"))
                {
                    clientCacheActive = property.Item2.GetBoolean();
                    continue;
                }
                if (property.NameEquals("absoluteClientCacheExpirationInSeconds"))
                {
                    absoluteClientCacheExpirationInSeconds = property.Item2.GetInt32();
                    continue;
                }
                if (property.NameEquals("asyncReloadClientCacheExpirationInSeconds"))
                {
                    asyncReloadClientCacheExpirationInSeconds = property.Item2.GetInt32();
                    continue;
                }
                if (property.NameEquals("androidDevicesWithCpuFallback"))
                {
                    androidDevicesWithCpuFallback = AndroidDevicesWithCpuFallback.DeserializeAndroidDevicesWithCpuFallback(property.Item2);
                    continue;
                }
                if (property.NameEquals("clientLogLevel"))
                {
                    // A JSON null is turned into a null string here, before GetString is reached.
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        clientLogLevel = null;
                        continue;
                    }
                    clientLogLevel = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("welcomeOfferDurationInHours"))
                {
                    welcomeOfferDurationInHours = property.Item2.GetInt32();
                    continue;
                }
                if (property.NameEquals("challengeHistoryLimit"))
                {
                    challengeHistoryLimit = property.Item2.GetInt32();
                    continue;
                }
                if (property.NameEquals("profileChallengeHistoryLimit"))
                {
                    profileChallengeHistoryLimit = property.Item2.GetInt32();
                    continue;
                }
                if (property.NameEquals("lessonBookingSupported"))
                {
                    lessonBookingSupported = property.Item2.GetBoolean();
                    continue;
                }
                if (property.NameEquals("dailyPlayTimeGoalInSeconds"))
                {
                    dailyPlayTimeGoalInSeconds = property.Item2.GetInt32();
                    continue;
                }
                if (property.NameEquals("weeklyGoalNumberOfDays"))
                {
                    weeklyGoalNumberOfDays = property.Item2.GetInt32();
                    continue;
                }
                if (property.NameEquals("videoSeriesEnabled"))
                {
                    videoSeriesEnabled = property.Item2.GetBoolean();
                    continue;
                }
                if (property.NameEquals("welcomeOfferDurationInSeconds"))
                {
                    welcomeOfferDurationInSeconds = property.Item2.GetInt32();
                    continue;
                }
                if (property.NameEquals("featureFlagEnabled"))
                {
                    featureFlagEnabled = property.Item2.GetBoolean();
                    continue;
                }
                if (property.NameEquals("initDelayAfterAutostartMillis"))
                {
                    initDelayAfterAutostartMillis = property.Item2.Type == JTokenType.Null ? null : property.Item2.GetInt32();
                    continue;
                }
            }
            // clientLogLevel.Value is passed whether or not the property was present. The internal
            // constructor is used, so a missing androidDevicesWithCpuFallback is not rejected
            // here.
            return new Configuration(storageAuthenticationTimeoutInMinutes, clientCacheActive, absoluteClientCacheExpirationInSeconds, asyncReloadClientCacheExpirationInSeconds, androidDevicesWithCpuFallback, clientLogLevel.Value, welcomeOfferDurationInHours, challengeHistoryLimit, profileChallengeHistoryLimit, lessonBookingSupported, dailyPlayTimeGoalInSeconds, weeklyGoalNumberOfDays, videoSeriesEnabled, welcomeOfferDurationInSeconds) { FeatureFlagEnabled = featureFlagEnabled, InitDelayAfterAutostartMillis = initDelayAfterAutostartMillis };
        }

        /// <summary> Internal. </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            // This must mirror Write(JsonWriter) above: the same names, the same order and the
            // same clientLogLevel handling.
            writer.WriteStartObject();
            writer.WritePropertyName("storageAuthenticationTimeoutInMinutes");
            writer.WriteNumberValue(StorageAuthenticationTimeoutInMinutes);
            writer.WritePropertyName("clientCacheActive");
            writer.WriteBooleanValue(ClientCacheActive);
            writer.WritePropertyName("absoluteClientCacheExpirationInSeconds");
            writer.WriteNumberValue(AbsoluteClientCacheExpirationInSeconds);
            writer.WritePropertyName("asyncReloadClientCacheExpirationInSeconds");
            writer.WriteNumberValue(AsyncReloadClientCacheExpirationInSeconds);
            writer.WritePropertyName("androidDevicesWithCpuFallback");
            writer.WriteObjectValue(AndroidDevicesWithCpuFallback);
            if (Optional.IsDefined(ClientLogLevel))
            {
                if (ClientLogLevel != null)
                {
                    writer.WritePropertyName("clientLogLevel");
                    writer.WriteStringValue(ClientLogLevel);
                }
                else
                {
                    writer.WriteNull("clientLogLevel");
                }
            }
            writer.WritePropertyName("welcomeOfferDurationInHours");
            writer.WriteNumberValue(WelcomeOfferDurationInHours);
            writer.WritePropertyName("challengeHistoryLimit");
            writer.WriteNumberValue(ChallengeHistoryLimit);
            writer.WritePropertyName("profileChallengeHistoryLimit");
            writer.WriteNumberValue(ProfileChallengeHistoryLimit);
            writer.WritePropertyName("lessonBookingSupported");
            writer.WriteBooleanValue(LessonBookingSupported);
            writer.WritePropertyName("dailyPlayTimeGoalInSeconds");
            writer.WriteNumberValue(DailyPlayTimeGoalInSeconds);
            writer.WritePropertyName("weeklyGoalNumberOfDays");
            writer.WriteNumberValue(WeeklyGoalNumberOfDays);
            writer.WritePropertyName("videoSeriesEnabled");
            writer.WriteBooleanValue(VideoSeriesEnabled);
            writer.WritePropertyName("welcomeOfferDurationInSeconds");
            writer.WriteNumberValue(WelcomeOfferDurationInSeconds);
            writer.WriteEndObject();
        }

        /// <summary>
        /// System.Text.Json counterpart of the JToken overload. Defaults, last-wins handling of
        /// repeated names and null handling are the same.
        /// </summary>
        internal static Configuration DeserializeConfiguration(JsonElement element)
        {
            int storageAuthenticationTimeoutInMinutes = default;
            bool clientCacheActive = default;
            int absoluteClientCacheExpirationInSeconds = default;
            int asyncReloadClientCacheExpirationInSeconds = default;
            AndroidDevicesWithCpuFallback androidDevicesWithCpuFallback = default;
            Optional<string> clientLogLevel = default;
            int welcomeOfferDurationInHours = default;
            int challengeHistoryLimit = default;
            int profileChallengeHistoryLimit = default;
            bool lessonBookingSupported = default;
            int dailyPlayTimeGoalInSeconds = default;
            int weeklyGoalNumberOfDays = default;
            bool videoSeriesEnabled = default;
            int welcomeOfferDurationInSeconds = default;
            bool featureFlagEnabled = default;
            int? initDelayAfterAutostartMillis = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("storageAuthenticationTimeoutInMinutes"))
                {
                    storageAuthenticationTimeoutInMinutes = property.Value.GetInt32();
                    continue;
                }
                if (property.NameEquals("clientCacheActive"))
                {
                    clientCacheActive = property.Value.GetBoolean();
                    continue;
                }
                if (property.NameEquals("absoluteClientCacheExpirationInSeconds"))
                {
                    absoluteClientCacheExpirationInSeconds = property.Value.GetInt32();
                    continue;
                }
                if (property.NameEquals("asyncReloadClientCacheExpirationInSeconds"))
                {
                    asyncReloadClientCacheExpirationInSeconds = property.Value.GetInt32();
                    continue;
                }
                if (property.NameEquals("androidDevicesWithCpuFallback"))
                {
                    androidDevicesWithCpuFallback = AndroidDevicesWithCpuFallback.DeserializeAndroidDevicesWithCpuFallback(property.Value);
                    continue;
                }
                if (property.NameEquals("clientLogLevel"))
                {
                    // A null clientLogLevel is accepted. Every other property fails on JSON null
                    // when read with GetInt32 or GetBoolean.
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        clientLogLevel = null;
                        continue;
                    }
                    clientLogLevel = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("welcomeOfferDurationInHours"))
                {
                    welcomeOfferDurationInHours = property.Value.GetInt32();
                    continue;
                }
                if (property.NameEquals("challengeHistoryLimit"))
                {
                    challengeHistoryLimit = property.Value.GetInt32();
                    continue;
                }
                if (property.NameEquals("profileChallengeHistoryLimit"))
                {
                    profileChallengeHistoryLimit = property.Value.GetInt32();
                    continue;
                }
                if (property.NameEquals("lessonBookingSupported"))
                {
                    lessonBookingSupported = property.Value.GetBoolean();
                    continue;
                }
                if (property.NameEquals("dailyPlayTimeGoalInSeconds"))
                {
                    dailyPlayTimeGoalInSeconds = property.Value.GetInt32();
                    continue;
                }
                if (property.NameEquals("weeklyGoalNumberOfDays"))
                {
                    weeklyGoalNumberOfDays = property.Value.GetInt32();
                    continue;
                }
                if (property.NameEquals("videoSeriesEnabled"))
                {
                    videoSeriesEnabled = property.Value.GetBoolean();
                    continue;
                }
                if (property.NameEquals("welcomeOfferDurationInSeconds"))
                {
                    welcomeOfferDurationInSeconds = property.Value.GetInt32();
                    continue;
                }
                if (property.NameEquals("featureFlagEnabled"))
                {
                    featureFlagEnabled = property.Value.GetBoolean();
                    continue;
                }
                if (property.NameEquals("initDelayAfterAutostartMillis"))
                {
                    initDelayAfterAutostartMillis = property.Value.ValueKind == JsonValueKind.Null ? null : property.Value.GetInt32();
                    continue;
                }
            }
            // This mirrors the return of the JToken overload, so both libraries produce equal
            // instances from the same payload.
            return new Configuration(storageAuthenticationTimeoutInMinutes, clientCacheActive, absoluteClientCacheExpirationInSeconds, asyncReloadClientCacheExpirationInSeconds, androidDevicesWithCpuFallback, clientLogLevel.Value, welcomeOfferDurationInHours, challengeHistoryLimit, profileChallengeHistoryLimit, lessonBookingSupported, dailyPlayTimeGoalInSeconds, weeklyGoalNumberOfDays, videoSeriesEnabled, welcomeOfferDurationInSeconds) { FeatureFlagEnabled = featureFlagEnabled, InitDelayAfterAutostartMillis = initDelayAfterAutostartMillis };
        }

        internal class ConfigurationNewtonsoftConverter : Newtonsoft.Json.JsonConverter<Configuration>
        {
            public override void WriteJson(JsonWriter writer, Configuration model, Newtonsoft.Json.JsonSerializer options)
            {
                // A null model is written as a JSON null rather than an empty object.
                if (model is null)
                    writer.WriteNull();
                else
                    model.Write(writer);
            }

            public override Configuration ReadJson(JsonReader reader, Type typeToConvert, Configuration existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                if (reader.TokenType == JsonToken.Null)
                    return null;
                // JObject.Load reads the whole object at the reader's position. A non-object value
                // fails here.
                var document = JObject.Load(reader);
                return DeserializeConfiguration(document);
            }
        }

        /// <summary>
        /// The attribute on the class routes System.Text.Json through this converter instead of
        /// reflection, so only the names listed in Write and DeserializeConfiguration take part.
        /// </summary>
        internal class ConfigurationConverter : System.Text.Json.Serialization.JsonConverter<Configuration>
        {
            public override void Write(Utf8JsonWriter writer, Configuration model, JsonSerializerOptions options)
            {
                writer.WriteObjectValue(model);
            }

            public override Configuration Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // ParseValue consumes exactly one JSON value from the reader. The document is
                // disposed after deserialization, so no JsonElement from it may be kept past this
                // call.
                using var document = JsonDocument.ParseValue(ref reader);
                return DeserializeConfiguration(document.RootElement);
            }
        }
    }
}

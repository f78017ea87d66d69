/*
 * Carries the user data sent to the backend and converts it to and from JSON with both
 * Newtonsoft.Json and System.Text.Json. The two converter attributes on the class send each
 * library to its own nested converter. Each converter passes writing to one of the two Write
 * methods and reading to the matching DeserializeUserRequest overload. Both writers and both
 * readers use the same camelCase property names and the same "O" date format, so a change to one
 * path must be made in all four. Required members are always written, while optional ones are
 * written only when Optional.IsDefined accepts them. The readers build instances through the
 * internal constructor, which skips the null checks the public constructor enforces.
 */
#pragma warning disable

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using Azure.Core;
    using Welrito.Mobile.RestClient.Internal;

    /// <summary> Represents the necessary user data that is required in order to interact with the backend and subsequently get personalized content. </summary>
    [Newtonsoft.Json.JsonConverter(typeof(UserRequestNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(UserRequestConverter))]
    public class UserRequest : Welrito.Mobile.RestClient.Internal.INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary> Initializes a new instance of UserRequest. </summary>
        /// <param name="identityIdentifier"> Represents the username in the identity provider. </param>
        /// <param name="emailVerified"> Indicates whether an email exists and is verified. </param>
        /// <param name="hasNewsletter"> Indicates whether the user has signed up for the newsletter. </param>
        /// <param name="iso639KeyLanguageCode"> Represents the language code from the ISO 639 set regarding the current user. </param>
        /// <param name="timeZone"> Represents the time zone that is set for the current user. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="identityIdentifier"/>, <paramref name="iso639KeyLanguageCode"/> or <paramref name="timeZone"/> is <c>null</c>. </exception>
        public UserRequest(string identityIdentifier, bool emailVerified, bool hasNewsletter, string iso639KeyLanguageCode, string timeZone)
        {
            // Only the three strings that both JSON writers always emit are checked; the booleans
            // cannot be null, and every optional member is left null, so a caller who needs Email,
            // Goal or RemindAt sets those properties afterwards.
            if (identityIdentifier == null)
            {
                throw new ArgumentNullException(nameof(identityIdentifier));
            }
            if (iso639KeyLanguageCode == null)
            {
                throw new ArgumentNullException(nameof(iso639KeyLanguageCode));
            }
            if (timeZone == null)
            {
                throw new ArgumentNullException(nameof(timeZone));
            }

            IdentityIdentifier = identityIdentifier;
            EmailVerified = emailVerified;
            HasNewsletter = hasNewsletter;
            Iso639KeyLanguageCode = iso639KeyLanguageCode;
            TimeZone = timeZone;
        }

        /// <summary> Initializes a new instance of UserRequest. </summary>
        /// <param name="identityIdentifier"> Represents the username in the identity provider. </param>
        /// <param name="email"> Represents the email of the user in the identity provider. </param>
        /// <param name="emailVerified"> Indicates whether an email exists and is verified. </param>
        /// <param name="picture"> Represents the profile picture of the user. </param>
        /// <param name="hasNewsletter"> Indicates whether the user has signed up for the newsletter. </param>
        /// <param name="iso639KeyLanguageCode"> Represents the language code from the ISO 639 set regarding the current user. </param>
        /// <param name="timeZone"> Represents the time zone that is set for the current user. </param>
        /// <param name="referrer"> Represents the user id that invited a new user. </param>
        /// <param name="nickname"> Represents the nickname of the user. </param>
        /// <param name="anonymousJwt"> Represents the anonymous user or a null value. </param>
        /// <param name="goal"> Represents the usage goal of the user. </param>
        /// <param name="experience"> Represents the experience level of the user. </param>
        /// <param name="remindAt"> Represents the date to remind the user to resume her user journey. </param>
        /// <param name="instrumentAvailableDuringOnboarding"> Indicates whether an instrument is available during the Onboarding. </param>
        internal UserRequest(string identityIdentifier, string email, bool emailVerified, string picture, bool hasNewsletter, string iso639KeyLanguageCode, string timeZone, string referrer, string nickname, string anonymousJwt, string goal, string experience, DateTimeOffset? remindAt, bool? instrumentAvailableDuringOnboarding)
        {
            // Assigns every member exactly as given, with no null checks, so the deserializers can
            // build an instance even when required keys were absent; for example, JSON that lacks
            // timeZone yields TimeZone == null here, which the public constructor would have
            // rejected with ArgumentNullException.
            IdentityIdentifier = identityIdentifier;
            Email = email;
            EmailVerified = emailVerified;
            Picture = picture;
            HasNewsletter = hasNewsletter;
            Iso639KeyLanguageCode = iso639KeyLanguageCode;
            TimeZone = timeZone;
            Referrer = referrer;
            Nickname = nickname;
            AnonymousJwt = anonymousJwt;
            Goal = goal;
            Experience = experience;
            RemindAt = remindAt;
            InstrumentAvailableDuringOnboarding = instrumentAvailableDuringOnboarding;
        }

        /// <summary> Represents the username in the identity provider. </summary>
        public string IdentityIdentifier { get; set; }
        /// <summary> Represents the email of the user in the identity provider. </summary>
        public string Email { get; set; }
        /// <summary> Indicates whether an email exists and is verified. </summary>
        public bool EmailVerified { get; set; }
        /// <summary> Represents the profile picture of the user. </summary>
        public string Picture { get; set; }
        /// <summary> Indicates whether the user has signed up for the newsletter. </summary>
        public bool HasNewsletter { get; set; }
        /// <summary> Represents the language code from the ISO 639 set regarding the current user. </summary>
        public string Iso639KeyLanguageCode { get; set; }
        /// <summary> Represents the time zone that is set for the current user. </summary>
        public string TimeZone { get; set; }
        /// <summary> Represents the user id that invited a new user. </summary>
        public string Referrer { get; set; }
        /// <summary> Represents the nickname of the user. </summary>
        public string Nickname { get; set; }
        /// <summary> Represents the anonymous user or a null value. </summary>
        public string AnonymousJwt { get; set; }
        /// <summary> Represents the usage goal of the user. </summary>
        public string Goal { get; set; }
        /// <summary> Represents the experience level of the user. </summary>
        public string Experience { get; set; }
        /// <summary> Represents the date to remind the user to resume her user journey. </summary>
        public DateTimeOffset? RemindAt { get; set; }
        /// <summary> Indicates whether an instrument is available during the Onboarding. </summary>
        public bool? InstrumentAvailableDuringOnboarding { get; set; }
        /// <summary>
        /// Serializes the model for Newtonsoft.Json as a single JSON object and is called by
        /// UserRequestNewtonsoftConverter for non-null models. Names, order and conditions match
        /// IUtf8JsonSerializable.Write, so the two output paths stay interchangeable.
        /// </summary>
        public void Write(Newtonsoft.Json.JsonWriter writer)
        {
            writer.WriteStartObject();
            // identityIdentifier, emailVerified, hasNewsletter, iso639KeyLanguageCode and timeZone
            // are written unconditionally, matching the members the public constructor requires.
            writer.WritePropertyName("identityIdentifier");
            writer.WriteStringValue(IdentityIdentifier);
            // Each optional member is emitted only when Optional.IsDefined accepts its value;
            // otherwise its key is left out of the object entirely rather than being written.
            if (Optional.IsDefined(Email))
            {
                if (Email != null)
                {
                    writer.WritePropertyName("email");
                    writer.WriteStringValue(Email);
                }
                else
                {
                    writer.WriteNull("email");
                }
            }
            writer.WritePropertyName("emailVerified");
            writer.WriteBooleanValue(EmailVerified);
            if (Optional.IsDefined(Picture))
            {
                if (Picture != null)
                {
                    writer.WritePropertyName("picture");
                    writer.WriteStringValue(Picture);
                }
                else
                {
                    writer.WriteNull("picture");
                }
            }
            writer.WritePropertyName("hasNewsletter");
            writer.WriteBooleanValue(HasNewsletter);
            writer.WritePropertyName("iso639KeyLanguageCode");
            writer.WriteStringValue(Iso639KeyLanguageCode);
            writer.WritePropertyName("timeZone");
            writer.WriteStringValue(TimeZone);
            if (Optional.IsDefined(Referrer))
            {
                if (Referrer != null)
                {
                    writer.WritePropertyName("referrer");
                    writer.WriteStringValue(Referrer);
                }
                else
                {
                    writer.WriteNull("referrer");
                }
            }
            if (Optional.IsDefined(Nickname))
            {
                if (Nickname != null)
                {
                    writer.WritePropertyName("nickname");
                    writer.WriteStringValue(Nickname);
                }
                else
                {
                    writer.WriteNull("nickname");
                }
            }
            if (Optional.IsDefined(AnonymousJwt))
            {
                if (AnonymousJwt != null)
                {
                    writer.WritePropertyName("anonymousJwt");
                    writer.WriteStringValue(AnonymousJwt);
                }
                else
                {
                    writer.WriteNull("anonymousJwt");
                }
            }
            if (Optional.IsDefined(Goal))
            {
                if (Goal != null)
                {
                    writer.WritePropertyName("goal");
                    writer.WriteStringValue(Goal);
                }
                else
                {
                    writer.WriteNull("goal");
                }
            }
            if (Optional.IsDefined(Experience))
            {
                if (Experience != null)
                {
                    writer.WritePropertyName("experience");
                    writer.WriteStringValue(Experience);
                }
                else
                {
                    writer.WriteNull("experience");
                }
            }
            // RemindAt uses the round-trip "O" format, which keeps fractional seconds and the UTC
            // offset; both readers parse it with the same format string, so the writers and
            // readers must change together.
            if (Optional.IsDefined(RemindAt))
            {
                if (RemindAt != null)
                {
                    writer.WritePropertyName("remindAt");
                    writer.WriteStringValue(RemindAt.Value, "O");
                }
                else
                {
                    writer.WriteNull("remindAt");
                }
            }
            // The nullable bool is unwrapped through Value before being written as a plain JSON
            // true or false.
            if (Optional.IsDefined(InstrumentAvailableDuringOnboarding))
            {
                if (InstrumentAvailableDuringOnboarding != null)
                {
                    writer.WritePropertyName("instrumentAvailableDuringOnboarding");
                    writer.WriteBooleanValue(InstrumentAvailableDuringOnboarding.Value);
                }
                else
                {
                    writer.WriteNull("instrumentAvailableDuringOnboarding");
                }
            }

            writer.WriteEndObject();
        }

        /// <summary>
        /// Builds a UserRequest from a Newtonsoft token tree, such as the JObject loaded by the
        /// Newtonsoft converter. It walks the object's properties once; keys that match no branch
        /// are skipped, and a repeated key overwrites the earlier value because each match simply
        /// reassigns its local.
        /// </summary>
        internal static UserRequest DeserializeUserRequest(Newtonsoft.Json.Linq.JToken element)
        {
            // Required members start as plain defaults, so a missing key leaves null for strings
            // and false for booleans. For example,
            // {"identityIdentifier":"u1","hasNewsletter":true} ends with EmailVerified false and
            // Iso639KeyLanguageCode and TimeZone null. Optional members are held in Optional
            // wrappers that are unwrapped at the constructor call.
            string identityIdentifier = default;
            Optional<string> email = default;
            bool emailVerified = default;
            Optional<string> picture = default;
            bool hasNewsletter = default;
            string iso639KeyLanguageCode = default;
            string timeZone = default;
            Optional<string> referrer = default;
            Optional<string> nickname = default;
            Optional<string> anonymousJwt = default;
            Optional<string> goal = default;
            Optional<string> experience = default;
            Optional<DateTimeOffset?> remindAt = default;
            Optional<bool?> instrumentAvailableDuringOnboarding = default;
            // Each if block ends in continue, so at most one branch handles a property and the
            // order of keys in the JSON does not matter.
            foreach (var kvp in element.EnumerateObject())
            {
                if (kvp.NameEquals("identityIdentifier"))
                {
                    identityIdentifier = kvp.Item2.GetString();
                    continue;
                }
                if (kvp.NameEquals("email"))
                {
                    // A JSON null token is stored as an explicit null before GetString is reached;
                    // the same guard comes before every optional member below.
                    if (kvp.Item2.Type == Newtonsoft.Json.Linq.JTokenType.Null) { email = (string)null; continue; }
                    email = kvp.Item2.GetString();
                    continue;
                }
                if (kvp.NameEquals("emailVerified"))
                {
                    emailVerified = kvp.Item2.GetBoolean();
                    continue;
                }
                if (kvp.NameEquals("picture"))
                {
                    if (kvp.Item2.Type == Newtonsoft.Json.Linq.JTokenType.Null) { picture = (string)null; continue; }
                    picture = kvp.Item2.GetString();
                    continue;
                }
                if (kvp.NameEquals("hasNewsletter"))
                {
                    hasNewsletter = kvp.Item2.GetBoolean();
                    continue;
                }
                if (kvp.NameEquals("iso639KeyLanguageCode"))
                {
                    iso639KeyLanguageCode = kvp.Item2.GetString();
                    continue;
                }
                if (kvp.NameEquals("timeZone"))
                {
                    timeZone = kvp.Item2.GetString();
                    continue;
                }
                if (kvp.NameEquals("referrer"))
                {
                    if (kvp.Item2.Type == Newtonsoft.Json.Linq.JTokenType.Null) { referrer = (string)null; continue; }
                    referrer = kvp.Item2.GetString();
                    continue;
                }
                if (kvp.NameEquals("nickname"))
                {
                    if (kvp.Item2.Type == Newtonsoft.Json.Linq.JTokenType.Null) { nickname = (string)null; continue; }
                    nickname = kvp.Item2.GetString();
                    continue;
                }
                if (kvp.NameEquals("anonymousJwt"))
                {
                    if (kvp.Item2.Type == Newtonsoft.Json.Linq.JTokenType.Null) { anonymousJwt = (string)null; continue; }
                    anonymousJwt = kvp.Item2.GetString();
                    continue;
                }
                if (kvp.NameEquals("goal"))
                {
                    if (kvp.Item2.Type == Newtonsoft.Json.Linq.JTokenType.Null) { goal = (string)null; continue; }
                    goal = kvp.Item2.GetString();
                    continue;
                }
                if (kvp.NameEquals("experience"))
                {
                    if (kvp.Item2.Type == Newtonsoft.Json.Linq.JTokenType.Null) { experience = (string)null; continue; }
                    experience = kvp.Item2.GetString();
                    continue;
                }
                if (kvp.NameEquals("remindAt"))
                {
                    if (kvp.Item2.Type == Newtonsoft.Json.Linq.JTokenType.Null) { remindAt = (DateTimeOffset?)null; continue; }
                    // Parsed with the same "O" format that both Write methods use for remindAt.
                    remindAt = kvp.Item2.GetDateTimeOffset("O");
                    continue;
                }
                // A JSON null gives a null bool? here, whereas emailVerified and hasNewsletter are
                // plain bool with no null guard of their own.
                if (kvp.NameEquals("instrumentAvailableDuringOnboarding"))
                {
                    if (kvp.Item2.Type == Newtonsoft.Json.Linq.JTokenType.Null) { instrumentAvailableDuringOnboarding = (bool?)null; continue; }
                    instrumentAvailableDuringOnboarding = kvp.Item2.GetBoolean();
                    continue;
                }
            }
            // Optional wrappers are unwrapped for the internal constructor: Value for the strings,
            // and Optional.ToNullable for the nullable DateTimeOffset and bool. No validation
            // happens here, so required keys that were absent arrive as null or false.
            return new UserRequest(identityIdentifier, email.Value, emailVerified, picture.Value, hasNewsletter, iso639KeyLanguageCode, timeZone, referrer.Value, nickname.Value, anonymousJwt.Value, goal.Value, experience.Value, Optional.ToNullable(remindAt), Optional.ToNullable(instrumentAvailableDuringOnboarding));
        }

        /// <summary>
        /// Explicit interface implementation for Utf8JsonWriter, reachable only through an
        /// IUtf8JsonSerializable reference. It writes the same names, order and conditions as the
        /// Newtonsoft Write above.
        /// </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("identityIdentifier");
            writer.WriteStringValue(IdentityIdentifier);
            if (Optional.IsDefined(Email))
            {
                if (Email != null)
                {
                    writer.WritePropertyName("email");
                    writer.WriteStringValue(Email);
                }
                else
                {
                    writer.WriteNull("email");
                }
            }
            writer.WritePropertyName("emailVerified");
            writer.WriteBooleanValue(EmailVerified);
            if (Optional.IsDefined(Picture))
            {
                if (Picture != null)
                {
                    writer.WritePropertyName("picture");
                    writer.WriteStringValue(Picture);
                }
                else
                {
                    writer.WriteNull("picture");
                }
            }
            writer.WritePropertyName("hasNewsletter");
            writer.WriteBooleanValue(HasNewsletter);
            writer.WritePropertyName("iso639KeyLanguageCode");
            writer.WriteStringValue(Iso639KeyLanguageCode);
            writer.WritePropertyName("timeZone");
            writer.WriteStringValue(TimeZone);
            if (Optional.IsDefined(Referrer))
            {
                if (Referrer != null)
                {
                    writer.WritePropertyName("referrer");
                    writer.WriteStringValue(Referrer);
                }
                else
                {
                    writer.WriteNull("referrer");
                }
            }
            if (Optional.IsDefined(Nickname))
            {
                if (Nickname != null)
                {
                    writer.WritePropertyName("nickname");
                    writer.WriteStringValue(Nickname);
                }
                else
                {
                    writer.WriteNull("nickname");
                }
            }
            if (Optional.IsDefined(AnonymousJwt))
            {
                if (AnonymousJwt != null)
                {
                    writer.WritePropertyName("anonymousJwt");
                    writer.WriteStringValue(AnonymousJwt);
                }
                else
                {
                    writer.WriteNull("anonymousJwt");
                }
            }
            if (Optional.IsDefined(Goal))
            {
                if (Goal != null)
                {
                    writer.WritePropertyName("goal");
                    writer.WriteStringValue(Goal);
                }
                else
                {
                    writer.WriteNull("goal");
                }
            }
            if (Optional.IsDefined(Experience))
            {
                if (Experience != null)
                {
                    writer.WritePropertyName("experience");
                    writer.WriteStringValue(Experience);
                }
                else
                {
                    writer.WriteNull("experience");
                }
            }
            // Keeps the "O" format so that GetDateTimeOffset("O") in either reader can parse what
            // this writes.
            if (Optional.IsDefined(RemindAt))
            {
                if (RemindAt != null)
                {
                    writer.WritePropertyName("remindAt");
                    writer.WriteStringValue(RemindAt.Value, "O");
                }
                else
                {
                    writer.WriteNull("remindAt");
                }
            }
            if (Optional.IsDefined(InstrumentAvailableDuringOnboarding))
            {
                if (InstrumentAvailableDuringOnboarding != null)
                {
                    writer.WritePropertyName("instrumentAvailableDuringOnboarding");
                    writer.WriteBooleanValue(InstrumentAvailableDuringOnboarding.Value);
                }
                else
                {
                    writer.WriteNull("instrumentAvailableDuringOnboarding");
                }
            }
            // Closing the object opened at the top leaves exactly one complete JSON value in the
            // writer.
            writer.WriteEndObject();
        }

        /// <summary>
        /// The System.Text.Json counterpart of the Newtonsoft reader; it takes the root element
        /// parsed by UserRequestConverter.Read. JsonProperty.NameEquals compares names ordinally
        /// and case-sensitively, so a key "TimeZone" would not match "timeZone" and would be
        /// ignored like any other unknown key.
        /// </summary>
        internal static UserRequest DeserializeUserRequest(JsonElement element)
        {
            string identityIdentifier = default;
            Optional<string> email = default;
            bool emailVerified = default;
            Optional<string> picture = default;
            bool hasNewsletter = default;
            string iso639KeyLanguageCode = default;
            string timeZone = default;
            Optional<string> referrer = default;
            Optional<string> nickname = default;
            Optional<string> anonymousJwt = default;
            Optional<string> goal = default;
            Optional<string> experience = default;
            Optional<DateTimeOffset?> remindAt = default;
            Optional<bool?> instrumentAvailableDuringOnboarding = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("identityIdentifier"))
                {
                    identityIdentifier = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("email"))
                {
                    // The guard lets optional members take an explicit JSON null. Required strings
                    // need no guard, because JsonElement.GetString itself returns null for a JSON
                    // null token.
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        email = null;
                        continue;
                    }
                    email = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("emailVerified"))
                {
                    // GetBoolean throws InvalidOperationException unless the value is true or
                    // false, so a JSON null or a string such as "true" for emailVerified aborts
                    // the whole read.
                    emailVerified = property.Value.GetBoolean();
                    continue;
                }
                if (property.NameEquals("picture"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        picture = null;
                        continue;
                    }
                    picture = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("hasNewsletter"))
                {
                    hasNewsletter = property.Value.GetBoolean();
                    continue;
                }
                if (property.NameEquals("iso639KeyLanguageCode"))
                {
                    iso639KeyLanguageCode = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("timeZone"))
                {
                    timeZone = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("referrer"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        referrer = null;
                        continue;
                    }
                    referrer = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("nickname"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        nickname = null;
                        continue;
                    }
                    nickname = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("anonymousJwt"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        anonymousJwt = null;
                        continue;
                    }
                    anonymousJwt = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("goal"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        goal = null;
                        continue;
                    }
                    goal = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("experience"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        experience = null;
                        continue;
                    }
                    experience = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("remindAt"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        remindAt = null;
                        continue;
                    }
                    // Reads the value with the same "O" format the writers use, so the offset
                    // written with remindAt is restored.
                    remindAt = property.Value.GetDateTimeOffset("O");
                    continue;
                }
                if (property.NameEquals("instrumentAvailableDuringOnboarding"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        instrumentAvailableDuringOnboarding = null;
                        continue;
                    }
                    // GetBoolean runs only after the null check, so this member, unlike the
                    // required booleans, accepts a JSON null.
                    instrumentAvailableDuringOnboarding = property.Value.GetBoolean();
                    continue;
                }
            }
            // Builds the instance the same way as the Newtonsoft reader, so the same JSON yields
            // equal member values through either library.
            return new UserRequest(identityIdentifier, email.Value, emailVerified, picture.Value, hasNewsletter, iso639KeyLanguageCode, timeZone, referrer.Value, nickname.Value, anonymousJwt.Value, goal.Value, experience.Value, Optional.ToNullable(remindAt), Optional.ToNullable(instrumentAvailableDuringOnboarding));
        }

        /// <summary>
        /// Used through the Newtonsoft.Json attribute on the class. It handles null itself and
        /// passes everything else to the Newtonsoft Write method and to
        /// DeserializeUserRequest(JToken).
        /// </summary>
        internal class UserRequestNewtonsoftConverter : Newtonsoft.Json.JsonConverter<UserRequest>
        {
            public override void WriteJson(Newtonsoft.Json.JsonWriter writer, UserRequest model, Newtonsoft.Json.JsonSerializer options)
            {
                // A null model becomes a JSON null token instead of reaching model.Write, which
                // would throw on the null reference.
                if (model is null) writer.WriteNull(); else model.Write(writer);
            }

            /// <summary>
            /// A JSON null token maps to a null model. Any other token is loaded into a JObject,
            /// which throws unless the reader is at the start of an object. existingValue is
            /// ignored, so every read builds a fresh instance.
            /// </summary>
            public override UserRequest ReadJson(Newtonsoft.Json.JsonReader reader, Type typeToConvert, UserRequest existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options) => reader.TokenType == Newtonsoft.Json.JsonToken.Null ? null : DeserializeUserRequest(Newtonsoft.Json.Linq.JObject.Load(reader));
        }
        /// <summary>
        /// Used through the System.Text.Json attribute on the class. It does not override
        /// HandleNull, so by default System.Text.Json writes and reads JSON null for a null
        /// UserRequest without calling Write or Read.
        /// </summary>
        internal class UserRequestConverter : JsonConverter<UserRequest>
        {
            public override void Write(Utf8JsonWriter writer, UserRequest model, JsonSerializerOptions options)
            {
                // Passes the whole model to the WriteObjectValue helper instead of writing
                // properties here.
                writer.WriteObjectValue(model);
            }
            public override UserRequest Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // JsonDocument.ParseValue consumes exactly one JSON value and leaves the reader at
                // its end, as a converter's Read must. The document is disposed when the method
                // returns, after GetString and the other accessors have copied the values into new
                // objects.
                using var document = JsonDocument.ParseValue(ref reader);
                return DeserializeUserRequest(document.RootElement);
            }
        }
    }
}

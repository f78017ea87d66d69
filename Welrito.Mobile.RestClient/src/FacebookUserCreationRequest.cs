/*
 * Converts a Facebook-based user-creation request to and from JSON with either Newtonsoft.Json or
 * System.Text.Json, and both paths produce the same property names in the same order. Each library
 * finds its nested converter through the class attributes. On writing, the converter hands off to
 * the model's own Write member. On reading, the converter builds a tree (JObject or JsonDocument)
 * and passes it to the matching DeserializeFacebookUserCreationRequest overload, which collects
 * fields into locals and calls the internal constructor. The public constructor is the only place
 * that checks that required values are non-null.
 */
using System;
using Azure.Core;
using Welrito.Mobile.RestClient.Internal;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    /// <summary>
    /// These two attributes let plain JsonSerializer and JsonConvert calls on this type run the
    /// hand-written members below instead of reflection-based property mapping. Naming policies,
    /// ignore-null settings and similar options therefore do not shape this type's JSON.
    /// </summary>
    [System.Text.Json.Serialization.JsonConverter(typeof(FacebookUserCreationRequest.FacebookUserCreationRequestConverter))]
    [Newtonsoft.Json.JsonConverter(typeof(FacebookUserCreationRequest.FacebookUserCreationRequestNewtonsoftConverter))]
    public class FacebookUserCreationRequest : INewtonsoftJsonSerializable, Azure.Core.IUtf8JsonSerializable
    {
        /// <summary>
        /// Creates a request from the six values the class treats as required. The four string
        /// arguments are checked for null in order, and the first null one names itself in the
        /// ArgumentNullException. The two bools cannot be null. PictureUrl, Referrer, FacebookName,
        /// AnonymousJwt, Goal, Experience, RemindAt and InstrumentAvailableDuringOnboarding start
        /// as null and are set afterwards through their setters.
        /// </summary>
        public FacebookUserCreationRequest(string fbAccessToken, string email, bool isCustomEmail, bool newsletterAllowed, string iso639KeyLanguageCode, string timeZone)
        {
            if (fbAccessToken == null)
            {
                throw new ArgumentNullException(nameof(fbAccessToken));
            }
            if (email == null)
            {
                throw new ArgumentNullException(nameof(email));
            }
            if (iso639KeyLanguageCode == null)
            {
                throw new ArgumentNullException(nameof(iso639KeyLanguageCode));
            }
            if (timeZone == null)
            {
                throw new ArgumentNullException(nameof(timeZone));
            }

            // Values are assigned only after every check has passed, so a failed check never
            // leaves a half-filled object behind.
            FbAccessToken = fbAccessToken;
            Email = email;
            IsCustomEmail = isCustomEmail;
            NewsletterAllowed = newsletterAllowed;
            Iso639KeyLanguageCode = iso639KeyLanguageCode;
            TimeZone = timeZone;
        }

        /// <summary> Initializes a new instance of FacebookUserCreationRequest. </summary>
        /// <param name="fbAccessToken"> Fb access token. </param>
        /// <param name="email"> Email. </param>
        /// <param name="isCustomEmail"> Is custom email. </param>
        /// <param name="pictureUrl"> Picture url. </param>
        /// <param name="newsletterAllowed"> Newsletter allowed. </param>
        /// <param name="iso639KeyLanguageCode"> Iso 639 key language code. </param>
        /// <param name="timeZone"> Time zone. </param>
        /// <param name="referrer"> Referrer. </param>
        /// <param name="facebookName"> Facebook name. </param>
        /// <param name="anonymousJwt"> Anonymous jwt. </param>
        /// <param name="goal"> Goal. </param>
        /// <param name="experience"> Experience. </param>
        /// <param name="remindAt"> Remind at. </param>
        /// <param name="instrumentAvailableDuringOnboarding"> Instrument available during onboarding. </param>
        internal FacebookUserCreationRequest(string fbAccessToken, string email, bool isCustomEmail, string pictureUrl, bool newsletterAllowed, string iso639KeyLanguageCode, string timeZone, string referrer, string facebookName, string anonymousJwt, string goal, string experience, DateTimeOffset? remindAt, bool? instrumentAvailableDuringOnboarding)
        {
            // This constructor is what both deserializers call, and it copies every value as given
            // without any null check. A JSON body that lacks fbAccessToken, email,
            // iso639KeyLanguageCode or timeZone still yields an instance, with those properties
            // null. The public properties are settable, so the non-null rule of the public
            // constructor also holds only until a caller assigns null.
            FbAccessToken = fbAccessToken;
            Email = email;
            IsCustomEmail = isCustomEmail;
            PictureUrl = pictureUrl;
            NewsletterAllowed = newsletterAllowed;
            Iso639KeyLanguageCode = iso639KeyLanguageCode;
            TimeZone = timeZone;
            Referrer = referrer;
            FacebookName = facebookName;
            AnonymousJwt = anonymousJwt;
            Goal = goal;
            Experience = experience;
            RemindAt = remindAt;
            InstrumentAvailableDuringOnboarding = instrumentAvailableDuringOnboarding;
        }

        /// <summary> Fb access token. </summary>
        public string FbAccessToken { get; set; }
        /// <summary> Email. </summary>
        public string Email { get; set; }
        /// <summary> Is custom email. </summary>
        public bool IsCustomEmail { get; set; }
        /// <summary> Picture url. </summary>
        public string PictureUrl { get; set; }
        /// <summary> Newsletter allowed. </summary>
        public bool NewsletterAllowed { get; set; }
        /// <summary> Iso 639 key language code. </summary>
        public string Iso639KeyLanguageCode { get; set; }
        /// <summary> Time zone. </summary>
        public string TimeZone { get; set; }
        /// <summary> Referrer. </summary>
        public string Referrer { get; set; }
        /// <summary> Facebook name. </summary>
        public string FacebookName { get; set; }
        /// <summary> Anonymous jwt. </summary>
        public string AnonymousJwt { get; set; }
        /// <summary> Goal. </summary>
        public string Goal { get; set; }
        /// <summary> Experience. </summary>
        public string Experience { get; set; }
        /// <summary> Remind at. </summary>
        public DateTimeOffset? RemindAt { get; set; }
        /// <summary> Instrument available during onboarding. </summary>
        public bool? InstrumentAvailableDuringOnboarding { get; set; }

        #region INewtonsoftJsonSerializable
        /// <summary>
        /// Writes the model as one JSON object in a fixed property order. The six required
        /// properties are always emitted. Each optional property goes through two tests:
        /// Optional.IsDefined decides whether the property appears at all, and the null test then
        /// chooses between writing its value and writing an explicit JSON null. This member and the
        /// IUtf8JsonSerializable.Write below must be changed together, or the two libraries will
        /// produce different payloads.
        /// </summary>
        public void Write(Newtonsoft.Json.JsonWriter writer){
            writer.WriteStartObject();
            writer.WritePropertyName("fbAccessToken");
            writer.WriteStringValue(FbAccessToken);
            writer.WritePropertyName("email");
            writer.WriteStringValue(Email);
            writer.WritePropertyName("isCustomEmail");
            writer.WriteBooleanValue(IsCustomEmail);
            // This is the presence test for pictureUrl. When it fails, the key is left out of the
            // object entirely, which is different from the WriteNull branch inside it.
            if (Optional.IsDefined(PictureUrl)) {
                if (PictureUrl != null) {
                    writer.WritePropertyName("pictureUrl");
                    writer.WriteStringValue(PictureUrl);
                } else {
                    writer.WriteNull("pictureUrl");
                }
            }
            // Required properties are written between the optional ones, so property order in the
            // output follows declaration order rather than required-first.
            writer.WritePropertyName("newsletterAllowed");
            writer.WriteBooleanValue(NewsletterAllowed);
            writer.WritePropertyName("iso639KeyLanguageCode");
            writer.WriteStringValue(Iso639KeyLanguageCode);
            writer.WritePropertyName("timeZone");
            writer.WriteStringValue(TimeZone);
            if (Optional.IsDefined(Referrer)) {
                if (Referrer != null) {
                    writer.WritePropertyName("referrer");
                    writer.WriteStringValue(Referrer);
                } else {
                    writer.WriteNull("referrer");
                }
            }
            if (Optional.IsDefined(FacebookName)) {
                if (FacebookName != null) {
                    writer.WritePropertyName("facebookName");
                    writer.WriteStringValue(FacebookName);
                } else {
                    writer.WriteNull("facebookName");
                }
            }
            if (Optional.IsDefined(AnonymousJwt)) {
                if (AnonymousJwt != null) {
                    writer.WritePropertyName("anonymousJwt");
                    writer.WriteStringValue(AnonymousJwt);
                } else {
                    writer.WriteNull("anonymousJwt");
                }
            }
            if (Optional.IsDefined(Goal)) {
                if (Goal != null) {
                    writer.WritePropertyName("goal");
                    writer.WriteStringValue(Goal);
                } else {
                    writer.WriteNull("goal");
                }
            }
            if (Optional.IsDefined(Experience)) {
                if (Experience != null) {
                    writer.WritePropertyName("experience");
                    writer.WriteStringValue(Experience);
                } else {
                    writer.WriteNull("experience");
                }
            }
            // RemindAt is a nullable struct, so the IsDefined test here works on DateTimeOffset?
            // rather than on a reference, and the inner test reads HasValue through the null
            // comparison.
            if (Optional.IsDefined(RemindAt)) {
                if (RemindAt != null) {
                    writer.WritePropertyName("remindAt");
                    // "O" is the .NET round-trip format, which keeps the offset and the fractional
                    // seconds. The deserializers parse remindAt with the same format string, so a
                    // value written here reads back as the same instant and offset.
                    writer.WriteStringValue(RemindAt.Value, "O");
                } else {
                    writer.WriteNull("remindAt");
                }
            }
            if (Optional.IsDefined(InstrumentAvailableDuringOnboarding)) {
                if (InstrumentAvailableDuringOnboarding != null) {
                    writer.WritePropertyName("instrumentAvailableDuringOnboarding");
                    writer.WriteBooleanValue(InstrumentAvailableDuringOnboarding.Value);
                } else {
                    writer.WriteNull("instrumentAvailableDuringOnboarding");
                }
            }
            writer.WriteEndObject();
        }

        /// <summary>
        /// Builds an instance from a Newtonsoft token that is expected to be a JSON object. The
        /// required fields start at their C# defaults (null strings, false bools). The optional
        /// ones are Optional wrappers, which keep a key that was absent apart from a key that was
        /// present with null. For example, {"email":"a","isCustomEmail":true} leaves fbAccessToken
        /// null and newsletterAllowed false, and goal stays an unset Optional.
        /// </summary>
        internal static FacebookUserCreationRequest DeserializeFacebookUserCreationRequest(Newtonsoft.Json.Linq.JToken element)
        {
            string fbAccessToken = default;
            string email = default;
            bool isCustomEmail = default;
            Optional<string> pictureUrl = default;
            bool newsletterAllowed = default;
            string iso639KeyLanguageCode = default;
            string timeZone = default;
            Optional<string> referrer = default;
            Optional<string> facebookName = default;
            Optional<string> anonymousJwt = default;
            Optional<string> goal = default;
            Optional<string> experience = default;
            Optional<DateTimeOffset?> remindAt = default;
            Optional<bool?> instrumentAvailableDuringOnboarding = default;
            // Each branch ends in continue, so a property matches at most one name. A name
            // matching no branch is skipped silently, and a name that repeats overwrites the
            // earlier value, so the last occurrence wins.
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("fbAccessToken"))
                {
                    // Item2 is the property's value token, as its Type comparison against
                    // JTokenType shows.
                    fbAccessToken = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("email"))
                {
                    email = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("isCustomEmail"))
                {
                    // Required booleans get no null branch. An explicit null or a non-boolean here
                    // is left to GetBoolean to handle.
                    isCustomEmail = property.Item2.GetBoolean();
                    continue;
                }
                if (property.NameEquals("pictureUrl"))
                {
                    // The null test comes before GetString. That way {"pictureUrl":null} is stored
                    // as a present-but-null Optional rather than being passed to the reader, so it
                    // stays distinct from the key being missing.
                    if (property.Item2.Type == Newtonsoft.Json.Linq.JTokenType.Null)
                    {
                        pictureUrl = null;
                        continue;
                    }
                    pictureUrl = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("newsletterAllowed"))
                {
                    newsletterAllowed = property.Item2.GetBoolean();
                    continue;
                }
                if (property.NameEquals("iso639KeyLanguageCode"))
                {
                    iso639KeyLanguageCode = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("timeZone"))
                {
                    timeZone = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("referrer"))
                {
                    if (property.Item2.Type == Newtonsoft.Json.Linq.JTokenType.Null)
                    {
                        referrer = null;
                        continue;
                    }
                    referrer = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("facebookName"))
                {
                    if (property.Item2.Type == Newtonsoft.Json.Linq.JTokenType.Null)
                    {
                        facebookName = null;
                        continue;
                    }
                    facebookName = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("anonymousJwt"))
                {
                    if (property.Item2.Type == Newtonsoft.Json.Linq.JTokenType.Null)
                    {
                        anonymousJwt = null;
                        continue;
                    }
                    anonymousJwt = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("goal"))
                {
                    if (property.Item2.Type == Newtonsoft.Json.Linq.JTokenType.Null)
                    {
                        goal = null;
                        continue;
                    }
                    goal = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("experience"))
                {
                    if (property.Item2.Type == Newtonsoft.Json.Linq.JTokenType.Null)
                    {
                        experience = null;
                        continue;
                    }
                    experience = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("remindAt"))
                {
                    if (property.Item2.Type == Newtonsoft.Json.Linq.JTokenType.Null)
                    {
                        remindAt = null;
                        continue;
                    }
                    // Parsed with "O" so that it matches what both Write members emit for
                    // remindAt.
                    remindAt = property.Item2.GetDateTimeOffset("O");
                    continue;
                }
                if (property.NameEquals("instrumentAvailableDuringOnboarding"))
                {
                    if (property.Item2.Type == Newtonsoft.Json.Linq.JTokenType.Null)
                    {
                        instrumentAvailableDuringOnboarding = null;
                        continue;
                    }
                    // A null token was already handled above, so only a non-null value reaches
                    // GetBoolean, and the result is then stored in the bool? wrapper.
                    instrumentAvailableDuringOnboarding = property.Item2.GetBoolean();
                    continue;
                }
            }
            // The Optional locals are unwrapped into plain values here: .Value for the strings,
            // Optional.ToNullable for the two nullable structs. The tree is not read again after
            // this call.
            return new FacebookUserCreationRequest(fbAccessToken, email, isCustomEmail, pictureUrl.Value, newsletterAllowed, iso639KeyLanguageCode, timeZone, referrer.Value, facebookName.Value, anonymousJwt.Value, goal.Value, experience.Value, Optional.ToNullable(remindAt), Optional.ToNullable(instrumentAvailableDuringOnboarding));
        }
        #endregion

        #region IUtf8JsonSerializable
        /// <summary>
        /// This is the System.Text.Json twin of the Newtonsoft Write above and follows the same
        /// names, order and presence rules. It is an explicit interface implementation, so it can
        /// be reached only through an IUtf8JsonSerializable reference, not through a
        /// FacebookUserCreationRequest variable.
        /// </summary>
        void Azure.Core.IUtf8JsonSerializable.Write(System.Text.Json.Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("fbAccessToken");
            writer.WriteStringValue(FbAccessToken);
            writer.WritePropertyName("email");
            writer.WriteStringValue(Email);
            writer.WritePropertyName("isCustomEmail");
            writer.WriteBooleanValue(IsCustomEmail);
            // As in the Newtonsoft writer, the outer test controls whether the key appears, and
            // the inner test chooses between a value and an explicit null.
            if (Optional.IsDefined(PictureUrl))
            {
                if (PictureUrl != null)
                {
                    writer.WritePropertyName("pictureUrl");
                    writer.WriteStringValue(PictureUrl);
                }
                else
                {
                    writer.WriteNull("pictureUrl");
                }
            }
            writer.WritePropertyName("newsletterAllowed");
            writer.WriteBooleanValue(NewsletterAllowed);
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
            if (Optional.IsDefined(FacebookName))
            {
                if (FacebookName != null)
                {
                    writer.WritePropertyName("facebookName");
                    writer.WriteStringValue(FacebookName);
                }
                else
                {
                    writer.WriteNull("facebookName");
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
            if (Optional.IsDefined(RemindAt))
            {
                if (RemindAt != null)
                {
                    writer.WritePropertyName("remindAt");
                    // Uses the same "O" format as the Newtonsoft path, so both libraries produce
                    // identical remindAt text for the same value.
                    writer.WriteStringValue(RemindAt.Value, "O");
                }
                else
                {
                    writer.WriteNull("remindAt");
                }
            }
            // For a bool? the inner branch writes InstrumentAvailableDuringOnboarding.Value, which
            // is reached only when the nullable has a value, so reading .Value there cannot throw.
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
        /// This overload reads a System.Text.Json element and mirrors the JToken overload branch
        /// for branch, using ValueKind in place of JToken.Type. Both overloads have to recognise
        /// the same property names, or a payload would read differently depending on the library.
        /// </summary>
        internal static FacebookUserCreationRequest DeserializeFacebookUserCreationRequest(System.Text.Json.JsonElement element)
        {
            string fbAccessToken = default;
            string email = default;
            bool isCustomEmail = default;
            Optional<string> pictureUrl = default;
            bool newsletterAllowed = default;
            string iso639KeyLanguageCode = default;
            string timeZone = default;
            Optional<string> referrer = default;
            Optional<string> facebookName = default;
            Optional<string> anonymousJwt = default;
            Optional<string> goal = default;
            Optional<string> experience = default;
            Optional<DateTimeOffset?> remindAt = default;
            Optional<bool?> instrumentAvailableDuringOnboarding = default;
            // EnumerateObject on a JsonElement throws InvalidOperationException when the element
            // is not a JSON object, so an array or scalar body fails here before any field is
            // read.
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("fbAccessToken"))
                {
                    // For a required string, JsonElement.GetString returns null on a JSON null and
                    // throws on any other non-string kind, such as a number. No separate null
                    // branch is needed for it.
                    fbAccessToken = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("email"))
                {
                    email = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("isCustomEmail"))
                {
                    // JsonElement.GetBoolean accepts only true and false. A null or a quoted
                    // "true" throws InvalidOperationException, so a required boolean sent as null
                    // fails deserialization.
                    isCustomEmail = property.Value.GetBoolean();
                    continue;
                }
                if (property.NameEquals("pictureUrl"))
                {
                    // An explicit null is checked first, because GetString would otherwise return
                    // null and the Optional could not then tell null apart from a missing key.
                    if (property.Value.ValueKind == System.Text.Json.JsonValueKind.Null)
                    {
                        pictureUrl = null;
                        continue;
                    }
                    pictureUrl = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("newsletterAllowed"))
                {
                    newsletterAllowed = property.Value.GetBoolean();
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
                    if (property.Value.ValueKind == System.Text.Json.JsonValueKind.Null)
                    {
                        referrer = null;
                        continue;
                    }
                    referrer = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("facebookName"))
                {
                    if (property.Value.ValueKind == System.Text.Json.JsonValueKind.Null)
                    {
                        facebookName = null;
                        continue;
                    }
                    facebookName = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("anonymousJwt"))
                {
                    if (property.Value.ValueKind == System.Text.Json.JsonValueKind.Null)
                    {
                        anonymousJwt = null;
                        continue;
                    }
                    anonymousJwt = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("goal"))
                {
                    if (property.Value.ValueKind == System.Text.Json.JsonValueKind.Null)
                    {
                        goal = null;
                        continue;
                    }
                    goal = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("experience"))
                {
                    if (property.Value.ValueKind == System.Text.Json.JsonValueKind.Null)
                    {
                        experience = null;
                        continue;
                    }
                    experience = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("remindAt"))
                {
                    if (property.Value.ValueKind == System.Text.Json.JsonValueKind.Null)
                    {
                        remindAt = null;
                        continue;
                    }
                    // This GetDateTimeOffset takes a format argument, matching the "O" used when
                    // writing. A string in another layout is left to that parser to accept or
                    // reject.
                    remindAt = property.Value.GetDateTimeOffset("O");
                    continue;
                }
                if (property.NameEquals("instrumentAvailableDuringOnboarding"))
                {
                    if (property.Value.ValueKind == System.Text.Json.JsonValueKind.Null)
                    {
                        instrumentAvailableDuringOnboarding = null;
                        continue;
                    }
                    // If this property appears more than once, a later null overwrites an earlier
                    // true or false, because the last occurrence wins.
                    instrumentAvailableDuringOnboarding = property.Value.GetBoolean();
                    continue;
                }
            }
            // Same construction as the Newtonsoft overload. Strings returned by GetString are new
            // string instances, so the result does not depend on the JsonDocument, which is
            // disposed after this returns.
            return new FacebookUserCreationRequest(fbAccessToken, email, isCustomEmail, pictureUrl.Value, newsletterAllowed, iso639KeyLanguageCode, timeZone, referrer.Value, facebookName.Value, anonymousJwt.Value, goal.Value, experience.Value, Optional.ToNullable(remindAt), Optional.ToNullable(instrumentAvailableDuringOnboarding));
        }
        #endregion
        /// <summary>
        /// This is the Newtonsoft.Json bridge that the class attribute selects. It ignores the
        /// serializer and its settings and relies only on the model's Write and the JToken
        /// deserializer.
        /// </summary>
        internal class FacebookUserCreationRequestNewtonsoftConverter : Newtonsoft.Json.JsonConverter<FacebookUserCreationRequest>
        {
            /// <summary>
            /// A null model becomes a JSON null token. Without this check, model.Write would throw
            /// a NullReferenceException while serializing a null reference of this type.
            /// </summary>
            public override void WriteJson(Newtonsoft.Json.JsonWriter writer, FacebookUserCreationRequest model, Newtonsoft.Json.JsonSerializer options)
            {
                if (model == null)
                    writer.WriteNull();
                else
                    model.Write(writer);
            }
            /// <summary>
            /// Always builds a new instance; existingValue is ignored, so populating an existing
            /// object replaces it instead of merging into it. JObject.Load requires the reader to
            /// be at an object, so a JSON null here is returned as null before it.
            /// </summary>
            public override FacebookUserCreationRequest ReadJson(Newtonsoft.Json.JsonReader reader, Type typeToConvert, FacebookUserCreationRequest existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
                => reader.TokenType == Newtonsoft.Json.JsonToken.Null ? null : DeserializeFacebookUserCreationRequest(Newtonsoft.Json.Linq.JObject.Load(reader));
        }

        /// <summary>
        /// This is the System.Text.Json bridge that the class attribute selects. The options
        /// argument is accepted in both directions but never consulted.
        /// </summary>
        internal class FacebookUserCreationRequestConverter : System.Text.Json.Serialization.JsonConverter<FacebookUserCreationRequest>
        {
            /// <summary>
            /// The model is passed to WriteObjectValue rather than having its fields written here.
            /// Field output lives in the explicit IUtf8JsonSerializable.Write of the model.
            /// </summary>
            public override void Write(System.Text.Json.Utf8JsonWriter writer, FacebookUserCreationRequest model, System.Text.Json.JsonSerializerOptions options)
            {
                writer.WriteObjectValue(model);
            }
            /// <summary>
            /// For a reference type, System.Text.Json by default handles a JSON null itself and
            /// does not call Read, so this method only sees non-null values.
            /// </summary>
            public override FacebookUserCreationRequest Read(ref System.Text.Json.Utf8JsonReader reader, Type typeToConvert, System.Text.Json.JsonSerializerOptions options)
            {
                // ParseValue reads exactly one complete JSON value starting at the reader's
                // position and leaves the reader past it, which is what the serializer requires of
                // a converter's Read. The using declaration returns the document's pooled buffers
                // once the method exits.
                using var document = System.Text.Json.JsonDocument.ParseValue(ref reader);
                return DeserializeFacebookUserCreationRequest(document.RootElement);
            }
        }
    }
}

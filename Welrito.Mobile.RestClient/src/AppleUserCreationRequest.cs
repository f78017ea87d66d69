/*
 * Defines the members of AppleUserCreationRequest and its Newtonsoft.Json path, alongside the
 * System.Text.Json path in the class's other partial declaration. A public constructor enforces
 * the required arguments, while an internal one, used by both deserializers, sets every member
 * without checks. The Newtonsoft attribute sends serializer calls to the nested converter. Its
 * WriteJson calls Write, which emits the same camelCase object as the System.Text.Json writer, and
 * its ReadJson loads a JObject and passes it to the JToken-based
 * DeserializeAppleUserCreationRequest. The two partial declarations each carry a JsonConverter
 * attribute from a different library, so each serializer finds its own converter.
 */
#nullable restore
using System;
using Azure.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Welrito.Mobile.RestClient.Internal;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    [JsonConverter(typeof(AppleUserCreationRequestNewtonsoftConverter))]
    public partial class AppleUserCreationRequest : INewtonsoftJsonSerializable
    {
        /// <summary>
        /// Only the six required strings are checked here. newsletterAllowed is a value type and
        /// cannot be null, and every optional member starts out null, so Write leaves them out
        /// unless the caller sets them later. The checks run in parameter order, so if appleIdToken
        /// and timeZone are both null, the exception names appleIdToken.
        /// </summary>
        public AppleUserCreationRequest(string appleIdToken, string appleAuthorizationCode, string appleUserId, string appleRealUserStatus, bool newsletterAllowed, string iso639KeyLanguageCode, string timeZone)
        {
            if (appleIdToken == null)
            {
                throw new ArgumentNullException(nameof(appleIdToken));
            }
            if (appleAuthorizationCode == null)
            {
                throw new ArgumentNullException(nameof(appleAuthorizationCode));
            }
            if (appleUserId == null)
            {
                throw new ArgumentNullException(nameof(appleUserId));
            }
            if (appleRealUserStatus == null)
            {
                throw new ArgumentNullException(nameof(appleRealUserStatus));
            }
            if (iso639KeyLanguageCode == null)
            {
                throw new ArgumentNullException(nameof(iso639KeyLanguageCode));
            }
            if (timeZone == null)
            {
                throw new ArgumentNullException(nameof(timeZone));
            }

            // Members are assigned only after every check has passed, so a throw never yields a
            // half-filled instance to the caller.
            AppleIdToken = appleIdToken;
            AppleAuthorizationCode = appleAuthorizationCode;
            AppleUserId = appleUserId;
            AppleRealUserStatus = appleRealUserStatus;
            NewsletterAllowed = newsletterAllowed;
            Iso639KeyLanguageCode = iso639KeyLanguageCode;
            TimeZone = timeZone;
        }

        /// <summary>
        /// Both deserializers use this constructor, and it validates nothing. A payload missing
        /// appleUserId, for example, produces an instance whose AppleUserId is null instead of
        /// throwing ArgumentNullException.
        /// </summary>
        internal AppleUserCreationRequest(string appleIdToken, string appleAuthorizationCode, string appleUserId, string appleRealUserStatus, string email, string name, bool newsletterAllowed, string iso639KeyLanguageCode, string timeZone, string referrer, string anonymousJwt, string goal, string experience, DateTimeOffset? remindAt, bool? instrumentAvailableDuringOnboarding)
        {
            AppleIdToken = appleIdToken;
            AppleAuthorizationCode = appleAuthorizationCode;
            AppleUserId = appleUserId;
            AppleRealUserStatus = appleRealUserStatus;
            Email = email;
            Name = name;
            NewsletterAllowed = newsletterAllowed;
            Iso639KeyLanguageCode = iso639KeyLanguageCode;
            TimeZone = timeZone;
            Referrer = referrer;
            AnonymousJwt = anonymousJwt;
            Goal = goal;
            Experience = experience;
            RemindAt = remindAt;
            InstrumentAvailableDuringOnboarding = instrumentAvailableDuringOnboarding;
        }

        /// <summary>
        /// Every property has a public setter, so the constructor's null checks hold only at
        /// construction time. Assigning null to a required member later is not rejected anywhere in
        /// this class.
        /// </summary>
        public string AppleIdToken { get; set; }

        public string AppleAuthorizationCode { get; set; }

        public string AppleUserId { get; set; }

        public string AppleRealUserStatus { get; set; }

        /// <summary>
        /// Optional members are left null by the public constructor, and both writers emit them
        /// only when Optional.IsDefined reports them set.
        /// </summary>
        public string Email { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// The flag is always serialized, and false is sent when it was never set.
        /// </summary>
        public bool NewsletterAllowed { get; set; }

        public string Iso639KeyLanguageCode { get; set; }

        public string TimeZone { get; set; }

        public string Referrer { get; set; }

        public string AnonymousJwt { get; set; }

        public string Goal { get; set; }

        public string Experience { get; set; }

        /// <summary>
        /// Both writers serialize this with the round-trip "O" format, and both readers parse it
        /// back with that same format.
        /// </summary>
        public DateTimeOffset? RemindAt { get; set; }

        /// <summary>
        /// Null here means either left unset or received as JSON null. The writers treat it through
        /// the same Optional.IsDefined check as the string members.
        /// </summary>
        public bool? InstrumentAvailableDuringOnboarding { get; set; }

        /// <param name="writer"> The JSON writer. </param>
        public void Write(JsonWriter writer)
        {
            // Mirrors the System.Text.Json writer property for property and in the same order, so
            // both serializers produce the same JSON shape. When adding or renaming a member,
            // change both writers and both readers together. It writes through WriteStringValue,
            // WriteBooleanValue and named WriteNull calls on the Newtonsoft JsonWriter.
            writer.WriteStartObject();
            writer.WritePropertyName("appleIdToken");
            writer.WriteStringValue(AppleIdToken);
            writer.WritePropertyName("appleAuthorizationCode");
            writer.WriteStringValue(AppleAuthorizationCode);
            writer.WritePropertyName("appleUserId");
            writer.WriteStringValue(AppleUserId);
            writer.WritePropertyName("appleRealUserStatus");
            writer.WriteStringValue(AppleRealUserStatus);
            // A member that is defined and non-null writes its value, one that is defined and null
            // writes an explicit null property, and an undefined one writes nothing.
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

            if (Optional.IsDefined(Name))
            {
                if (Name != null)
                {
                    writer.WritePropertyName("name");
                    writer.WriteStringValue(Name);
                }
                else
                {
                    writer.WriteNull("name");
                }
            }

            // The three required members after name are written with no guard, in the same
            // position as in the other writer.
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
            // remindAt goes out in "O" format, so DeserializeAppleUserCreationRequest can read it
            // back with GetDateTimeOffset("O") and the offset intact.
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
                // Value on the bool? is read only inside the null check, since reading it on an
                // empty nullable throws InvalidOperationException.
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
        /// Uses the same property loop as the JsonElement version, but over a JToken, and each
        /// enumerated property carries its value token in Item2. Names must match exactly, unknown
        /// names are ignored, and a repeated name keeps its last value.
        /// </summary>
        internal static AppleUserCreationRequest DeserializeAppleUserCreationRequest(JToken element)
        {
            string appleIdToken = default;
            string appleAuthorizationCode = default;
            string appleUserId = default;
            string appleRealUserStatus = default;
            Optional<string> email = default;
            Optional<string> name = default;
            bool newsletterAllowed = default;
            string iso639KeyLanguageCode = default;
            string timeZone = default;
            Optional<string> referrer = default;
            Optional<string> anonymousJwt = default;
            Optional<string> goal = default;
            Optional<string> experience = default;
            Optional<DateTimeOffset?> remindAt = default;
            Optional<bool?> instrumentAvailableDuringOnboarding = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("appleIdToken"))
                {
                    appleIdToken = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("appleAuthorizationCode"))
                {
                    appleAuthorizationCode = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("appleUserId"))
                {
                    appleUserId = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("appleRealUserStatus"))
                {
                    appleRealUserStatus = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("email"))
                {
                    // Null is detected through JTokenType.Null, the Newtonsoft counterpart of
                    // JsonValueKind.Null, and recorded as an assigned null.
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        email = (string)null;
                        continue;
                    }
                    email = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("name"))
                {
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        name = (string)null;
                        continue;
                    }
                    name = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("newsletterAllowed"))
                {
                    // If newsletterAllowed is absent, the local keeps its default of false, and
                    // that value reaches the constructor.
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
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        referrer = (string)null;
                        continue;
                    }
                    referrer = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("anonymousJwt"))
                {
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        anonymousJwt = (string)null;
                        continue;
                    }
                    anonymousJwt = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("goal"))
                {
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        goal = (string)null;
                        continue;
                    }
                    goal = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("experience"))
                {
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        experience = (string)null;
                        continue;
                    }
                    experience = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("remindAt"))
                {
                    // A null token becomes an empty DateTimeOffset?, and only non-null tokens are
                    // parsed with the "O" format that Write produces.
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        remindAt = new DateTimeOffset?();
                        continue;
                    }
                    remindAt = new DateTimeOffset?(property.Item2.GetDateTimeOffset("O"));
                    continue;
                }
                if (property.NameEquals("instrumentAvailableDuringOnboarding"))
                {
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        instrumentAvailableDuringOnboarding = new bool?();
                        continue;
                    }
                    instrumentAvailableDuringOnboarding = new bool?(property.Item2.GetBoolean());
                    continue;
                }
            }
            // Required members absent from the token end up null rather than causing
            // ArgumentNullException, because this internal constructor performs no checks.
            return new AppleUserCreationRequest(appleIdToken, appleAuthorizationCode, appleUserId, appleRealUserStatus, email.Value, name.Value, newsletterAllowed, iso639KeyLanguageCode, timeZone, referrer.Value, anonymousJwt.Value, goal.Value, experience.Value, Optional.ToNullable(remindAt), Optional.ToNullable(instrumentAvailableDuringOnboarding));
        }
        internal class AppleUserCreationRequestNewtonsoftConverter : JsonConverter<AppleUserCreationRequest>
        {
            /// <summary>
            /// A null model becomes a JSON null, and otherwise Write produces the whole object. The
            /// serializer argument is not used, so its settings play no part in the output.
            /// </summary>
            public override void WriteJson(JsonWriter writer, AppleUserCreationRequest model, JsonSerializer options)
            {
                if (model == null)
                    writer.WriteNull();
                else
                    model.Write(writer);
            }

            /// <summary>
            /// A JSON null token returns null. Any other token is loaded as a JObject, and
            /// JObject.Load throws if the reader is not positioned at the start of an object.
            /// existingValue and hasExistingValue are ignored, so every call builds a new instance.
            /// </summary>
            public override AppleUserCreationRequest ReadJson(JsonReader reader, Type typeToConvert, AppleUserCreationRequest existingValue, bool hasExistingValue, JsonSerializer options)
            {
                if (reader.TokenType == JsonToken.Null)
                    return null;
                var jObject = JObject.Load(reader);
                return DeserializeAppleUserCreationRequest(jObject);
            }
        }
    }
}

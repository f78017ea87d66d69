/*
 * Converts User objects to and from JSON with Newtonsoft.Json, and also plugs User into
 * System.Text.Json. Write walks the members in a fixed order and emits each one, while
 * DeserializeUser(JToken) reads an object back into local variables and passes them all to the
 * User constructor at the end. UserNewtonsoftConverter connects those two methods to
 * Newtonsoft.Json serialization. UserConverter does the same for System.Text.Json, handing each
 * value to a DeserializeUser overload that takes a JsonElement. Writer and reader must agree on
 * every member name and on the "O" date format and "D" Base64 format, or a round trip fails.
 */
using System;
using System.Text.Json;
using Azure.Core;
using Welrito.Mobile.RestClient.Internal;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    public partial class User : INewtonsoftJsonSerializable
    {
        /// <summary>
        /// Newtonsoft.Json counterpart of the Utf8JsonWriter method in the other partial file. It
        /// writes the same member names, order and formats, so both libraries produce the same JSON
        /// for one User. A change to one writer needs the same change here.
        /// </summary>
        public void Write(JsonWriter writer)
        {
            // The object has no Optional.IsDefined test on id, identityIdentifier and nickname, so
            // these three are written on every call. The reader also treats them as required and
            // gives them no null-token check.
            writer.WriteStartObject();
            writer.WritePropertyName("id");
            writer.WriteStringValue(Id);
            writer.WritePropertyName("identityIdentifier");
            writer.WriteStringValue(IdentityIdentifier);
            writer.WritePropertyName("nickname");
            writer.WriteStringValue(Nickname);
            // Optional members are emitted only when Optional.IsDefined is true, exactly as in the
            // System.Text.Json writer.
            if (Optional.IsDefined(Email))
            {
                // An optional member can come out in three ways. If Optional.IsDefined is false,
                // the name is left out entirely. If it is defined but null, the output is "email":
                // null. Otherwise the output is "email" followed by the string. For example, a
                // Goal of "x" writes "goal": "x".
                if (Email != null)
                {
                    writer.WritePropertyName("email");
                    writer.WriteStringValue(Email);
                }
                else
                {
                    // The one-argument WriteNull form takes the member name and writes the null
                    // value in a single call, so no WritePropertyName comes before it.
                    writer.WriteNull("email");
                }
            }
            // EmailVerified is a plain bool and is written without an Optional test, so false
            // appears in the output whenever it was never set.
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
            // The "O" format gives round-trip date text with the offset, and the reader below
            // parses it with the same format.
            writer.WritePropertyName("createdAt");
            // CreatedAt, UpdatedAt and LastActivity have no Optional test, so each is always
            // written. A value that was never set is written as default(DateTimeOffset).
            writer.WriteStringValue(CreatedAt, "O");
            writer.WritePropertyName("updatedAt");
            writer.WriteStringValue(UpdatedAt, "O");
            writer.WritePropertyName("lastActivity");
            writer.WriteStringValue(LastActivity, "O");
            writer.WritePropertyName("authenticationProvider");
            writer.WriteStringValue(AuthenticationProvider);
            writer.WritePropertyName("hasNewsletter");
            writer.WriteBooleanValue(HasNewsletter);
            if (Optional.IsDefined(PremiumOverrideUntil))
            {
                if (PremiumOverrideUntil != null)
                {
                    writer.WritePropertyName("premiumOverrideUntil");
                    // The null check above guarantees a value here, so .Value on the nullable
                    // DateTimeOffset cannot throw.
                    writer.WriteStringValue(PremiumOverrideUntil.Value, "O");
                }
                else
                {
                    writer.WriteNull("premiumOverrideUntil");
                }
            }
            if (Optional.IsDefined(Iso639KeyLanguageCode))
            {
                if (Iso639KeyLanguageCode != null)
                {
                    writer.WritePropertyName("iso639KeyLanguageCode");
                    writer.WriteStringValue(Iso639KeyLanguageCode);
                }
                else
                {
                    writer.WriteNull("iso639KeyLanguageCode");
                }
            }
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
            if (Optional.IsDefined(FacebookId))
            {
                if (FacebookId != null)
                {
                    writer.WritePropertyName("facebookId");
                    writer.WriteStringValue(FacebookId);
                }
                else
                {
                    writer.WriteNull("facebookId");
                }
            }
            writer.WritePropertyName("isAnonymous");
            writer.WriteBooleanValue(IsAnonymous);
            if (Optional.IsDefined(TimeZone))
            {
                if (TimeZone != null)
                {
                    writer.WritePropertyName("timeZone");
                    writer.WriteStringValue(TimeZone);
                }
                else
                {
                    writer.WriteNull("timeZone");
                }
            }
            // Base64 with the "D" format must match GetBytesFromBase64("D") in both readers.
            writer.WritePropertyName("timestamp");
            // Timestamp has no Optional or null check and is always written, unlike the optional
            // members around it.
            writer.WriteBase64StringValue(Timestamp, "D");
            if (Optional.IsDefined(AppleEmailAllowed))
            {
                if (AppleEmailAllowed != null)
                {
                    writer.WritePropertyName("appleEmailAllowed");
                    // AppleEmailAllowed is a bool?, and it is unwrapped with .Value only after the
                    // null test.
                    writer.WriteBooleanValue(AppleEmailAllowed.Value);
                }
                else
                {
                    writer.WriteNull("appleEmailAllowed");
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
                    // The nullable bool members follow the same pattern as AppleEmailAllowed:
                    // unwrap only inside the non-null branch.
                    writer.WriteBooleanValue(InstrumentAvailableDuringOnboarding.Value);
                }
                else
                {
                    writer.WriteNull("instrumentAvailableDuringOnboarding");
                }
            }
            if (Optional.IsDefined(HasPlayed))
            {
                if (HasPlayed != null)
                {
                    writer.WritePropertyName("hasPlayed");
                    writer.WriteBooleanValue(HasPlayed.Value);
                }
                else
                {
                    writer.WriteNull("hasPlayed");
                }
            }
            // The end-object call is needed to close the object opened at the top, whichever
            // optional members were skipped.
            writer.WriteEndObject();
        }

        /// <summary>
        /// Newtonsoft.Json counterpart of DeserializeUser(JsonElement), with the same rules. Names
        /// are matched exactly, unknown names are ignored, and the last duplicate wins. A missing
        /// required member keeps its default, because the internal constructor does not check for
        /// null.
        /// </summary>
        internal static User DeserializeUser(JToken element)
        {
            // Every local starts at its default value. Required members use plain types, so a
            // missing member leaves 0s, false, null or default(DateTimeOffset) in them. Optional
            // members use Optional<T>, so that "never seen" stays different from "seen as JSON
            // null".
            Guid id = default;
            string identityIdentifier = default;
            string nickname = default;
            Optional<string> email = default;
            bool emailVerified = default;
            Optional<string> picture = default;
            DateTimeOffset createdAt = default;
            DateTimeOffset updatedAt = default;
            DateTimeOffset lastActivity = default;
            string authenticationProvider = default;
            bool hasNewsletter = default;
            Optional<DateTimeOffset?> premiumOverrideUntil = default;
            Optional<string> iso639KeyLanguageCode = default;
            Optional<string> referrer = default;
            Optional<string> facebookId = default;
            bool isAnonymous = default;
            Optional<string> timeZone = default;
            byte[] timestamp = default;
            Optional<bool?> appleEmailAllowed = default;
            Optional<string> goal = default;
            Optional<string> experience = default;
            Optional<DateTimeOffset?> remindAt = default;
            Optional<bool?> instrumentAvailableDuringOnboarding = default;
            Optional<bool?> hasPlayed = default;
            // Each property pairs a name with its token, and Item2 is the token value.
            foreach (var property in element.EnumerateObject())
            {
                // The name tests run in sequence, and each match ends with continue, so no
                // property is handled twice in one pass. Because all the names are distinct, the
                // order of the tests does not change the result.
                if (property.NameEquals("id"))
                {
                    // No null-token check is made here, so a JSON null or a non-GUID value for
                    // "id" goes straight to GetGuid.
                    id = property.Item2.GetGuid();
                    continue;
                }
                if (property.NameEquals("identityIdentifier"))
                {
                    // Unlike the optional strings below, a required string has no null-token test,
                    // and the token goes directly to GetString.
                    identityIdentifier = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("nickname"))
                {
                    nickname = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("email"))
                {
                    // The null token is tested before GetString or GetBoolean, so an explicit JSON
                    // null is recorded as "present but null" instead of failing the conversion.
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        // The string cast selects the Optional<string> conversion for null.
                        email = (string)null;
                        continue;
                    }
                    // Assigning a string compiles only through an implicit conversion to
                    // Optional<string>, so this line also marks email as present.
                    email = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("emailVerified"))
                {
                    // Without "emailVerified" in the input, the flag stays false, because that is
                    // the default for bool.
                    emailVerified = property.Item2.GetBoolean();
                    continue;
                }
                if (property.NameEquals("picture"))
                {
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        picture = (string)null;
                        continue;
                    }
                    picture = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("createdAt"))
                {
                    // The "O" format letter has to match the writer. A text date in another layout
                    // is handed to GetDateTimeOffset with the same "O" argument.
                    createdAt = property.Item2.GetDateTimeOffset("O");
                    continue;
                }
                if (property.NameEquals("updatedAt"))
                {
                    updatedAt = property.Item2.GetDateTimeOffset("O");
                    continue;
                }
                if (property.NameEquals("lastActivity"))
                {
                    lastActivity = property.Item2.GetDateTimeOffset("O");
                    continue;
                }
                if (property.NameEquals("authenticationProvider"))
                {
                    // If "authenticationProvider" is missing, the value stays null and is passed
                    // to the constructor unchecked.
                    authenticationProvider = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("hasNewsletter"))
                {
                    // hasNewsletter and isAnonymous behave like emailVerified: plain bools that
                    // default to false when absent.
                    hasNewsletter = property.Item2.GetBoolean();
                    continue;
                }
                if (property.NameEquals("premiumOverrideUntil"))
                {
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        // The target is Optional<DateTimeOffset?>, so a bare null literal is
                        // accepted here without the string cast used for the optional strings.
                        premiumOverrideUntil = null;
                        continue;
                    }
                    // The DateTimeOffset returned is stored into Optional<DateTimeOffset?>, which
                    // marks the member as present with a value.
                    premiumOverrideUntil = property.Item2.GetDateTimeOffset("O");
                    continue;
                }
                if (property.NameEquals("iso639KeyLanguageCode"))
                {
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        iso639KeyLanguageCode = (string)null;
                        continue;
                    }
                    // The optional string members from here through experience all share the same
                    // three-way handling as email: absent, null, or a string.
                    iso639KeyLanguageCode = property.Item2.GetString();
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
                if (property.NameEquals("facebookId"))
                {
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        facebookId = (string)null;
                        continue;
                    }
                    facebookId = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("isAnonymous"))
                {
                    isAnonymous = property.Item2.GetBoolean();
                    continue;
                }
                if (property.NameEquals("timeZone"))
                {
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        timeZone = (string)null;
                        continue;
                    }
                    timeZone = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("timestamp"))
                {
                    // Must use the same Base64 format letter as the writers, or the byte round
                    // trip breaks.
                    timestamp = property.Item2.GetBytesFromBase64("D");
                    continue;
                }
                if (property.NameEquals("appleEmailAllowed"))
                {
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        appleEmailAllowed = null;
                        continue;
                    }
                    // GetBoolean returns a bool, which is widened to bool? when it is stored in
                    // the Optional<bool?>.
                    appleEmailAllowed = property.Item2.GetBoolean();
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
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        remindAt = null;
                        continue;
                    }
                    // remindAt takes the same null-or-date path as premiumOverrideUntil, and is
                    // later converted with Optional.ToNullable for the constructor.
                    remindAt = property.Item2.GetDateTimeOffset("O");
                    continue;
                }
                if (property.NameEquals("instrumentAvailableDuringOnboarding"))
                {
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        instrumentAvailableDuringOnboarding = null;
                        continue;
                    }
                    instrumentAvailableDuringOnboarding = property.Item2.GetBoolean();
                    continue;
                }
                if (property.NameEquals("hasPlayed"))
                {
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        hasPlayed = null;
                        continue;
                    }
                    // The loop ends after the last name test. A property that matches none of the
                    // names just runs through to the next iteration without changing any local.
                    hasPlayed = property.Item2.GetBoolean();
                    continue;
                }
            }
            // Argument order must match the internal constructor's long parameter list exactly.
            // Several neighbours share a type (strings, DateTimeOffsets, bools), so a swap still
            // compiles.
            return new User(id, identityIdentifier, nickname, email.Value, emailVerified, picture.Value, createdAt, updatedAt, lastActivity, authenticationProvider, hasNewsletter, Optional.ToNullable(premiumOverrideUntil), iso639KeyLanguageCode.Value, referrer.Value, facebookId.Value, isAnonymous, timeZone.Value, timestamp, Optional.ToNullable(appleEmailAllowed), goal.Value, experience.Value, Optional.ToNullable(remindAt), Optional.ToNullable(instrumentAvailableDuringOnboarding), Optional.ToNullable(hasPlayed));
        }

        /// <summary>
        /// Lets Newtonsoft.Json serialize User through Write and DeserializeUser instead of
        /// reflection, keeping member names and date and byte formats the same as the
        /// System.Text.Json path.
        /// </summary>
        internal class UserNewtonsoftConverter : JsonConverter<User>
        {
            /// <summary>
            /// WriteJson is what Newtonsoft.Json calls for a User value. The serializer passed as
            /// options is not used for any member, because Write produces the whole object itself.
            /// </summary>
            public override void WriteJson(JsonWriter writer, User model, Newtonsoft.Json.JsonSerializer options)
            {
                // A null User becomes a JSON null token, not an empty object.
                if (model == null) writer.WriteNull(); else model.Write(writer);
            }

            public override User ReadJson(JsonReader reader, Type typeToConvert, User existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                // A JSON null token reads back as a null User. JObject.Load throws if the reader
                // is not on an object, so an array here makes ReadJson fail. existingValue is
                // ignored and a new User is returned for every object.
                if (reader.TokenType == JsonToken.Null) return null;
                // JObject.Load reads from the current token to the matching end of the object.
                // That leaves the reader on the object's last token, which is where
                // Newtonsoft.Json expects a converter to stop.
                var document = JObject.Load(reader);
                // Since document is a JObject, overload resolution selects the JToken version of
                // DeserializeUser defined above.
                return DeserializeUser(document);
            }
        }

        /// <summary>
        /// System.Text.Json converter that routes through the IUtf8JsonSerializable writer and
        /// DeserializeUser.
        /// </summary>
        internal class UserConverter : System.Text.Json.Serialization.JsonConverter<User>
        {
            public override void Write(Utf8JsonWriter writer, User model, JsonSerializerOptions options)
                => writer.WriteObjectValue(model);
            public override User Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // ParseValue consumes exactly one JSON value and moves the reader past it. The
                // document is disposed when Read returns, so DeserializeUser must copy out
                // everything it needs before that.
                using var document = JsonDocument.ParseValue(ref reader);
                // RootElement is a JsonElement, so this call goes to the JsonElement overload of
                // DeserializeUser and not the JToken one above.
                return DeserializeUser(document.RootElement);
            }
        }
    }
}

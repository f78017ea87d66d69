/*
 * Turns the anonymous-user creation request into JSON and back in two parallel ways: through
 * Newtonsoft.Json and through System.Text.Json. Each partial half pairs a Write method with a
 * static Deserialize method and a nested converter. Write emits the properties in a fixed order.
 * Deserialize walks the object's properties by name into locals and passes them to the
 * constructor. The converter routes its serializer to those two methods. The halves share no
 * state, only the property names and the "O" date format, so a change to a name, order or format
 * has to be made in all four methods. On reading, the last value of a repeated name wins and
 * unknown names are skipped.
 */
using System.Text.Json;
using Azure.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Welrito.Mobile.RestClient.Internal;
using System;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    public partial class AnonymousUserCreationRequest : INewtonsoftJsonSerializable
    {
        /// <summary>
        /// Writes the request with Newtonsoft; the first three properties are always written, even
        /// when null, while the rest are written only when defined.
        /// </summary>
        public void Write(JsonWriter writer)
        {
            // Everything below is written inside this one object, and the WriteEndObject at the
            // end has to stay paired with it, or the writer is left inside an unclosed object.
            writer.WriteStartObject();
            // A Guid always has a value, so an unset id goes out as the all-zero Guid rather than
            // being omitted.
            writer.WritePropertyName("appCenterId");
            writer.WriteStringValue(AppCenterId);
            // The language code and mobile secret get no IsDefined test and no null branch, unlike
            // every property after them, so whatever the properties hold is handed straight to
            // WriteStringValue.
            writer.WritePropertyName("iso639KeyLanguageCode");
            writer.WriteStringValue(Iso639KeyLanguageCode);
            writer.WritePropertyName("mobileSecret");
            writer.WriteStringValue(MobileSecret);
            // For nullable strings IsDefined only excludes the undefined state, so a null Referrer
            // still produces an explicit "referrer": null.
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
            // Goal, experience and time zone repeat the referrer pattern exactly: skipped when not
            // defined, written by name when set, written through WriteNull otherwise.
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
                // The null test has to come before RemindAt.Value, because reading Value of an
                // empty DateTimeOffset? throws InvalidOperationException.
                if (RemindAt != null)
                {
                    writer.WritePropertyName("remindAt");
                    // Written in the "O" round-trip format so the offset survives and the reader's
                    // "O" parse accepts it.
                    writer.WriteStringValue(RemindAt.Value, "O");
                }
                else
                {
                    writer.WriteNull("remindAt");
                }
            }
            // A null bool? is written as JSON null, keeping "not known" distinct from false for
            // the server.
            if (Optional.IsDefined(InstrumentAvailableDuringOnboarding))
            {
                // As with RemindAt, Value is read only inside the non-null branch, since an empty
                // bool? would throw there.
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
            // Output order is exactly the call order above, so appCenterId always comes first and
            // timeZone, when present, comes last.
            writer.WriteEndObject();
        }

        /// <summary>
        /// Builds a request from a Newtonsoft token with no validation; absent required fields stay
        /// at their defaults, the empty Guid or null strings.
        /// </summary>
        internal static AnonymousUserCreationRequest DeserializeAnonymousUserCreationRequest(JToken element)
        {
            // The three required fields are plain locals rather than Optional wrappers, so after
            // the loop nothing tells an absent property from one that was sent, and they reach the
            // constructor as whatever the loop left in them.
            Guid appCenterId = default;
            string iso639KeyLanguageCode = default;
            string mobileSecret = default;
            // The Optional locals start at default and are assigned only when their name is met in
            // the loop, including the explicit null assignments below.
            Optional<string> referrer = default;
            Optional<string> goal = default;
            Optional<string> experience = default;
            Optional<DateTimeOffset?> remindAt = default;
            Optional<bool?> instrumentAvailableDuringOnboarding = default;
            Optional<string> timeZone = default;
            // Each property is tested against the known names in turn. The first match assigns its
            // local and moves on to the next property, and a name matching none of them falls
            // through without effect.
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("appCenterId"))
                {
                    // GetGuid throws if the value is not a Guid string, so a malformed id aborts
                    // the whole read.
                    appCenterId = property.Item2.GetGuid();
                    continue;
                }
                // There is no JSON null branch here as there is for the optional strings, so an
                // explicit null goes straight to GetString.
                if (property.NameEquals("iso639KeyLanguageCode"))
                {
                    iso639KeyLanguageCode = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("mobileSecret"))
                {
                    mobileSecret = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("referrer"))
                {
                    // The null check comes before GetString so an explicit null becomes null
                    // instead of being converted.
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        referrer = null;
                        continue;
                    }
                    // Worked example: for {"referrer":"x","referrer":"y"} this line runs twice,
                    // storing "x" and then "y", so the request is built with "y".
                    referrer = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("goal"))
                {
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        goal = null;
                        continue;
                    }
                    goal = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("experience"))
                {
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        experience = null;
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
                    // This has to use the same "O" format that Write uses for remindAt, so that a
                    // body written by this class can be read back by it.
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
                    // GetBoolean accepts only a JSON true or false; a string such as "true" is not
                    // read as a boolean.
                    instrumentAvailableDuringOnboarding = property.Item2.GetBoolean();
                    continue;
                }
                if (property.NameEquals("timeZone"))
                {
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        timeZone = null;
                        continue;
                    }
                    timeZone = property.Item2.GetString();
                    continue;
                }
            }
            // Optional.ToNullable turns both absent and explicit null into null, so the
            // distinction is lost after reading.
            return new AnonymousUserCreationRequest(appCenterId, iso639KeyLanguageCode, mobileSecret, referrer.Value, goal.Value, experience.Value, Optional.ToNullable(remindAt), Optional.ToNullable(instrumentAvailableDuringOnboarding), timeZone.Value);
        }

        /// <summary>
        /// Lets a Newtonsoft JsonSerializer handle this type through Write and the JToken overload
        /// of DeserializeAnonymousUserCreationRequest instead of its default handling.
        /// </summary>
        internal class AnonymousUserCreationRequestNewtonsoftConverter : Newtonsoft.Json.JsonConverter<AnonymousUserCreationRequest>
        {
            public override void WriteJson(JsonWriter writer, AnonymousUserCreationRequest model, Newtonsoft.Json.JsonSerializer options)
            {
                // A null request is written as JSON null and never reaches Write.
                if (model == null) writer.WriteNull(); else model.Write(writer);
            }

            /// <summary>
            /// typeToConvert, existingValue and hasExistingValue are unused, so a fresh instance is
            /// always built and nothing is populated into an existing value.
            /// </summary>
            public override AnonymousUserCreationRequest ReadJson(JsonReader reader, Type typeToConvert, AnonymousUserCreationRequest existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                if (reader.TokenType == JsonToken.Null) return null;
                // The reader must be on an object; JObject.Load fails on other token kinds.
                return DeserializeAnonymousUserCreationRequest(JObject.Load(reader));
            }
        }
    }

    public partial class AnonymousUserCreationRequest : IUtf8JsonSerializable
    {
        /// <summary>
        /// Must match the Newtonsoft Write property for property so both serializers send the same
        /// body.
        /// </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            // Must produce the same shape as the Newtonsoft Write above: same names, same order,
            // same null handling.
            writer.WriteStartObject();
            // Utf8JsonWriter.WriteStringValue(Guid) writes the Guid as a quoted string in its
            // standard hyphenated form.
            writer.WritePropertyName("appCenterId");
            writer.WriteStringValue(AppCenterId);
            writer.WritePropertyName("iso639KeyLanguageCode");
            // On Utf8JsonWriter a null string passed to WriteStringValue is written as the JSON
            // null literal, so a null language code or secret still appears in the body as null.
            writer.WriteStringValue(Iso639KeyLanguageCode);
            writer.WritePropertyName("mobileSecret");
            writer.WriteStringValue(MobileSecret);
            if (Optional.IsDefined(Referrer))
            {
                if (Referrer != null)
                {
                    writer.WritePropertyName("referrer");
                    writer.WriteStringValue(Referrer);
                }
                else
                {
                    // Utf8JsonWriter.WriteNull(string) writes both the property name and the null
                    // literal, which is why no WritePropertyName precedes it.
                    writer.WriteNull("referrer");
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
                    // WriteBooleanValue emits the bare literal true or false, never a quoted
                    // string.
                    writer.WriteBooleanValue(InstrumentAvailableDuringOnboarding.Value);
                }
                else
                {
                    writer.WriteNull("instrumentAvailableDuringOnboarding");
                }
            }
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
            // Closes the object opened at the start; Utf8JsonWriter may throw if the object is
            // left unbalanced when it is flushed.
            writer.WriteEndObject();
        }

        /// <summary>
        /// Same behaviour as the JToken overload: duplicates keep the last value and unknown
        /// properties are skipped.
        /// </summary>
        internal static AnonymousUserCreationRequest DeserializeAnonymousUserCreationRequest(JsonElement element)
        {
            // Same local setup as the JToken overload, so both readers fill the constructor from
            // the same set of values.
            Guid appCenterId = default;
            string iso639KeyLanguageCode = default;
            string mobileSecret = default;
            Optional<string> referrer = default;
            Optional<string> goal = default;
            Optional<string> experience = default;
            Optional<DateTimeOffset?> remindAt = default;
            Optional<bool?> instrumentAvailableDuringOnboarding = default;
            Optional<string> timeZone = default;
            // JsonElement.EnumerateObject throws InvalidOperationException when the element is not
            // a JSON object, so an array or a string at the root fails here before any property is
            // read.
            foreach (var property in element.EnumerateObject())
            {
                // JsonProperty.NameEquals compares the unescaped name ordinally and
                // case-sensitively, so a property spelled "AppCenterId" matches nothing and is
                // ignored.
                if (property.NameEquals("appCenterId"))
                {
                    // A missing appCenterId leaves the default all-zero Guid with no error.
                    appCenterId = property.Value.GetGuid();
                    continue;
                }
                if (property.NameEquals("iso639KeyLanguageCode"))
                {
                    // JsonElement.GetString returns null for a JSON null and throws
                    // InvalidOperationException for a number, boolean, object or array, so a
                    // wrongly typed language code aborts the whole read.
                    iso639KeyLanguageCode = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("mobileSecret"))
                {
                    mobileSecret = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("referrer"))
                {
                    // The ValueKind test comes first so that an explicit null is stored as null;
                    // the GetString below is reached only for non-null values.
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        referrer = null;
                        continue;
                    }
                    referrer = property.Value.GetString();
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
                    // JsonElement.GetBoolean throws InvalidOperationException for anything but the
                    // true or false literals, including the string "true"; null has already been
                    // handled above.
                    instrumentAvailableDuringOnboarding = property.Value.GetBoolean();
                    continue;
                }
                if (property.NameEquals("timeZone"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        timeZone = null;
                        continue;
                    }
                    timeZone = property.Value.GetString();
                    continue;
                }
            }
            // The constructor call is identical to the JToken overload's, so for the same JSON
            // both readers build equal requests.
            return new AnonymousUserCreationRequest(appCenterId, iso639KeyLanguageCode, mobileSecret, referrer.Value, goal.Value, experience.Value, Optional.ToNullable(remindAt), Optional.ToNullable(instrumentAvailableDuringOnboarding), timeZone.Value);
        }

        /// <summary>
        /// Lets System.Text.Json handle this type through the IUtf8JsonSerializable Write and the
        /// JsonElement overload of DeserializeAnonymousUserCreationRequest.
        /// </summary>
        internal class AnonymousUserCreationRequestConverter : System.Text.Json.Serialization.JsonConverter<AnonymousUserCreationRequest>
        {
            public override void Write(Utf8JsonWriter writer, AnonymousUserCreationRequest model, JsonSerializerOptions options)
            {
                // No null handling here; a null model is passed straight to WriteObjectValue.
                writer.WriteObjectValue(model);
            }
            /// <summary>
            /// JsonDocument.ParseValue below consumes exactly one complete JSON value, starting at
            /// the reader's current token, and leaves the reader on that value's last token, which
            /// is where a converter's Read has to leave it.
            /// </summary>
            public override AnonymousUserCreationRequest Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // The parsed document lives only for this call; the values copied out of it
                // outlive it.
                using var document = JsonDocument.ParseValue(ref reader);
                // The using declaration disposes the document only after this return expression
                // has run, so RootElement stays valid for the whole deserialization.
                return DeserializeAnonymousUserCreationRequest(document.RootElement);
            }
        }
    }
}

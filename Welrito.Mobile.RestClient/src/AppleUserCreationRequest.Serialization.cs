/*
 * Gives AppleUserCreationRequest its System.Text.Json form. The attribute sends serializer calls
 * to the nested converter. Its Write runs the IUtf8JsonSerializable.Write body, and its Read
 * parses one JSON value into a JsonDocument and hands the root element to
 * DeserializeAppleUserCreationRequest. The writer emits the required strings and the newsletter
 * flag with no checks, and guards each optional member with Optional.IsDefined. The reader matches
 * the same camelCase property names, so a name changed in one method must be changed in the other,
 * or values stop surviving a write and read.
 */
#nullable restore
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using Azure.Core;
using Welrito.Mobile.RestClient.Internal;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    [JsonConverter(typeof(AppleUserCreationRequestConverter))]
    public partial class AppleUserCreationRequest : IUtf8JsonSerializable
    {
        /// <param name="writer"> The JSON writer. </param>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            // This is an explicit interface implementation, so it runs only when the model is used
            // as IUtf8JsonSerializable, which is what the converter's cast does. The required
            // members are written first without checks, and Utf8JsonWriter.WriteStringValue writes
            // a JSON null literal when given a null string.
            writer.WriteStartObject();
            writer.WritePropertyName("appleIdToken");
            writer.WriteStringValue(AppleIdToken);
            writer.WritePropertyName("appleAuthorizationCode");
            writer.WriteStringValue(AppleAuthorizationCode);
            writer.WritePropertyName("appleUserId");
            writer.WriteStringValue(AppleUserId);
            writer.WritePropertyName("appleRealUserStatus");
            writer.WriteStringValue(AppleRealUserStatus);
            // Each optional member follows the same three-way pattern. When Optional.IsDefined
            // reports it set, a non-null value is written under its name and a null one becomes an
            // explicit null property. Otherwise the property is left out entirely.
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

            // newsletterAllowed is a non-nullable bool, so it is always written, and an instance
            // that never set it sends false.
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
            // The round-trip "O" format keeps the offset and fractional seconds, so the reader's
            // GetDateTimeOffset("O") gets back the same instant and offset.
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
            // Value is read only after the null check, since Value on an empty bool? throws
            // InvalidOperationException.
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
        /// Walks the object's properties once and stores each recognised one by exact name match.
        /// Unknown properties fall through the loop and are ignored. A repeated name overwrites the
        /// earlier value, so the last occurrence wins.
        /// </summary>
        internal static AppleUserCreationRequest DeserializeAppleUserCreationRequest(JsonElement element)
        {
            string appleIdToken = default;
            string appleAuthorizationCode = default;
            string appleUserId = default;
            string appleRealUserStatus = default;
            // Optional members sit in Optional wrappers so that an explicit null in the payload is
            // recorded as an assigned value.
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
            // EnumerateObject requires an object element, so any other root kind, including a JSON
            // null, makes it throw InvalidOperationException.
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("appleIdToken"))
                {
                    // GetString returns null for a JSON null and throws InvalidOperationException
                    // for numbers, booleans, objects or arrays.
                    appleIdToken = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("appleAuthorizationCode"))
                {
                    appleAuthorizationCode = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("appleUserId"))
                {
                    appleUserId = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("appleRealUserStatus"))
                {
                    appleRealUserStatus = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("email"))
                {
                    // An explicit JSON null is stored as an assigned null rather than passed on to
                    // GetString.
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        email = (string)null;
                        continue;
                    }
                    email = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("name"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        name = (string)null;
                        continue;
                    }
                    name = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("newsletterAllowed"))
                {
                    // GetBoolean accepts only true or false and throws on anything else. If the
                    // property is missing, the flag keeps its default of false.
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
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        referrer = (string)null;
                        continue;
                    }
                    referrer = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("anonymousJwt"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        anonymousJwt = (string)null;
                        continue;
                    }
                    anonymousJwt = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("goal"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        goal = (string)null;
                        continue;
                    }
                    goal = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("experience"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        experience = (string)null;
                        continue;
                    }
                    experience = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("remindAt"))
                {
                    // A null remindAt is kept as an empty DateTimeOffset?, because
                    // GetDateTimeOffset would throw on a value that is not a string.
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        remindAt = new DateTimeOffset?();
                        continue;
                    }
                    // The "O" pattern matches what Write emits. A string in another layout makes
                    // GetDateTimeOffset throw FormatException.
                    remindAt = new DateTimeOffset?(property.Value.GetDateTimeOffset("O"));
                    continue;
                }
                if (property.NameEquals("instrumentAvailableDuringOnboarding"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        // The same null handling is applied to the nullable bool, which gives an
                        // empty bool? instead of calling GetBoolean.
                        instrumentAvailableDuringOnboarding = new bool?();
                        continue;
                    }
                    instrumentAvailableDuringOnboarding = new bool?(property.Value.GetBoolean());
                    continue;
                }
            }
            // This goes through the internal constructor, which has none of the public
            // constructor's null checks, so required members missing from the JSON stay null, or
            // false for the flag.
            return new AppleUserCreationRequest(appleIdToken, appleAuthorizationCode, appleUserId, appleRealUserStatus, email.Value, name.Value, newsletterAllowed, iso639KeyLanguageCode, timeZone, referrer.Value, anonymousJwt.Value, goal.Value, experience.Value, Optional.ToNullable(remindAt), Optional.ToNullable(instrumentAvailableDuringOnboarding));
        }
        internal class AppleUserCreationRequestConverter : JsonConverter<AppleUserCreationRequest>
        {
            /// <summary>
            /// The cast selects the explicit IUtf8JsonSerializable.Write above, which writes all of
            /// the model's properties. The options argument is not consulted.
            /// </summary>
            public override void Write(Utf8JsonWriter writer, AppleUserCreationRequest model, JsonSerializerOptions options)
            {
                writer.WriteObjectValue((IUtf8JsonSerializable)model);
            }

            public override AppleUserCreationRequest Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                using JsonDocument document = JsonDocument.ParseValue(ref reader);
                // ParseValue reads exactly one JSON value from the reader and moves it past that
                // value. The document can be disposed once deserialization returns, because the
                // getters used there hand back standalone strings and values.
                return DeserializeAppleUserCreationRequest(document.RootElement);
            }
        }
    }
}

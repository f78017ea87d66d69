/*
 * Converts a User to and from JSON through System.Text.Json, using a writer method and a reader
 * method that share the same camelCase property names and the same "O" and "D" format specifiers,
 * so each can read what the other produces. Write emits the required members unconditionally. It
 * guards each nullable or optional member with Optional.IsDefined, and inside that branch it
 * writes either the value or an explicit JSON null. DeserializeUser walks one JSON object once,
 * matching property names and collecting values into locals. It then hands all of them to the
 * internal User constructor, which skips the null checks of the public one.
 */
using System;
using System.Text.Json;
using Azure.Core;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    public partial class User : IUtf8JsonSerializable
    {
        /// <summary>
        /// Implemented explicitly, so it is callable only through an IUtf8JsonSerializable
        /// reference, not on a User variable. Properties are written in a fixed order, but
        /// DeserializeUser matches by name, so reordering here does not break reading.
        /// WriteStartObject and WriteEndObject must stay paired or the writer's nesting goes out of
        /// balance.
        /// </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            // Required members are written with no guard; Utf8JsonWriter writes a JSON null for a
            // null string, so a User that came from DeserializeUser with a null nickname or
            // identifier is written back as null rather than failing here.
            writer.WritePropertyName("id");
            writer.WriteStringValue(Id);
            writer.WritePropertyName("identityIdentifier");
            writer.WriteStringValue(IdentityIdentifier);
            writer.WritePropertyName("nickname");
            writer.WriteStringValue(Nickname);
            // The outer test decides whether the "email" key appears at all, and the inner test
            // chooses between a string value and an explicit null. The same two-level pattern
            // repeats for every optional member below, so it must be copied in full when adding
            // one.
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
            // Plain bools are always written, so false appears in the output instead of the key
            // being left out.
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
            writer.WritePropertyName("createdAt");
            // DeserializeUser reads createdAt, updatedAt and lastActivity with the same "O"
            // specifier; keep both sides in step when changing a date format.
            writer.WriteStringValue(CreatedAt, "O");
            writer.WritePropertyName("updatedAt");
            writer.WriteStringValue(UpdatedAt, "O");
            writer.WritePropertyName("lastActivity");
            writer.WriteStringValue(LastActivity, "O");
            writer.WritePropertyName("authenticationProvider");
            writer.WriteStringValue(AuthenticationProvider);
            writer.WritePropertyName("hasNewsletter");
            writer.WriteBooleanValue(HasNewsletter);
            // For nullable value types the inner null check is what makes .Value safe; reading
            // .Value of a null DateTimeOffset? throws InvalidOperationException.
            if (Optional.IsDefined(PremiumOverrideUntil))
            {
                if (PremiumOverrideUntil != null)
                {
                    writer.WritePropertyName("premiumOverrideUntil");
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
            // Although it sits among optional members, IsAnonymous is a plain bool and is written
            // every time.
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
            writer.WritePropertyName("timestamp");
            // Timestamp is written as base64 with "D" and has no null guard, unlike the optional
            // members; DeserializeUser reads it back with the same "D".
            writer.WriteBase64StringValue(Timestamp, "D");
            if (Optional.IsDefined(AppleEmailAllowed))
            {
                if (AppleEmailAllowed != null)
                {
                    writer.WritePropertyName("appleEmailAllowed");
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
            // Nullable bools like this one have three output forms: the key left out, an explicit
            // null, or true/false.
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
            // Closes the object opened at the top; this method does not flush, so flushing is left
            // to whoever owns the writer.
            writer.WriteEndObject();
        }

        /// <summary>
        /// Expects element to be a JSON object, since EnumerateObject throws
        /// InvalidOperationException for any other kind. Keys not listed below fall through every
        /// test and are skipped, and a key that appears twice keeps its later value. A required key
        /// that is missing keeps its default: Guid.Empty for id, null for the strings and the
        /// timestamp bytes, false for the bools, and default(DateTimeOffset) for the dates.
        /// </summary>
        internal static User DeserializeUser(JsonElement element)
        {
            // Required members are plain locals, while optional ones use Optional wrappers, so
            // that a key that is absent can be kept apart from one that is present with null.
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
            foreach (var property in element.EnumerateObject())
            {
                // NameEquals compares exactly and case-sensitively, so a key spelled "Id" or "ID"
                // is not matched and is ignored. GetGuid throws if the value is not a string in
                // GUID form.
                if (property.NameEquals("id"))
                {
                    id = property.Value.GetGuid();
                    continue;
                }
                if (property.NameEquals("identityIdentifier"))
                {
                    identityIdentifier = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("nickname"))
                {
                    // GetString returns null for a JSON null and throws for numbers, bools or
                    // objects, so a null nickname passes through here even though the public
                    // constructor rejects one.
                    nickname = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("email"))
                {
                    // ValueKind is tested before reading so that an explicit null is recorded in
                    // the wrapper; for the value-typed members below this check also matters
                    // because GetBoolean and GetDateTimeOffset are not given the null.
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        email = (string)null;
                        continue;
                    }
                    email = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("emailVerified"))
                {
                    emailVerified = property.Value.GetBoolean();
                    continue;
                }
                if (property.NameEquals("picture"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        picture = (string)null;
                        continue;
                    }
                    picture = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("createdAt"))
                {
                    // Uses the same "O" specifier that Write uses for createdAt.
                    createdAt = property.Value.GetDateTimeOffset("O");
                    continue;
                }
                if (property.NameEquals("updatedAt"))
                {
                    updatedAt = property.Value.GetDateTimeOffset("O");
                    continue;
                }
                if (property.NameEquals("lastActivity"))
                {
                    lastActivity = property.Value.GetDateTimeOffset("O");
                    continue;
                }
                if (property.NameEquals("authenticationProvider"))
                {
                    authenticationProvider = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("hasNewsletter"))
                {
                    hasNewsletter = property.Value.GetBoolean();
                    continue;
                }
                // The null branch stores a null DateTimeOffset? instead of calling
                // GetDateTimeOffset on a JSON null.
                if (property.NameEquals("premiumOverrideUntil"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        premiumOverrideUntil = null;
                        continue;
                    }
                    premiumOverrideUntil = property.Value.GetDateTimeOffset("O");
                    continue;
                }
                if (property.NameEquals("iso639KeyLanguageCode"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        iso639KeyLanguageCode = (string)null;
                        continue;
                    }
                    iso639KeyLanguageCode = property.Value.GetString();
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
                if (property.NameEquals("facebookId"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        facebookId = (string)null;
                        continue;
                    }
                    facebookId = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("isAnonymous"))
                {
                    isAnonymous = property.Value.GetBoolean();
                    continue;
                }
                if (property.NameEquals("timeZone"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        timeZone = (string)null;
                        continue;
                    }
                    timeZone = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("timestamp"))
                {
                    // Reads the base64 text with "D", matching Write; unlike the optional members
                    // there is no null branch here.
                    timestamp = property.Value.GetBytesFromBase64("D");
                    continue;
                }
                if (property.NameEquals("appleEmailAllowed"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        appleEmailAllowed = null;
                        continue;
                    }
                    // GetBoolean accepts only JSON true or false, so a string such as "true"
                    // throws InvalidOperationException.
                    appleEmailAllowed = property.Value.GetBoolean();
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
                    instrumentAvailableDuringOnboarding = property.Value.GetBoolean();
                    continue;
                }
                if (property.NameEquals("hasPlayed"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        hasPlayed = null;
                        continue;
                    }
                    hasPlayed = property.Value.GetBoolean();
                    continue;
                }
            }
            // Strings are unwrapped with .Value and value-type wrappers with Optional.ToNullable,
            // and all 24 values go positionally to the internal constructor. Swapping same-typed
            // neighbours, such as createdAt and updatedAt or two adjacent strings, would still
            // compile but would silently mix up fields, so this list must match that constructor's
            // parameter order.
            return new User(id, identityIdentifier, nickname, email.Value, emailVerified, picture.Value, createdAt, updatedAt, lastActivity, authenticationProvider, hasNewsletter, Optional.ToNullable(premiumOverrideUntil), iso639KeyLanguageCode.Value, referrer.Value, facebookId.Value, isAnonymous, timeZone.Value, timestamp, Optional.ToNullable(appleEmailAllowed), goal.Value, experience.Value, Optional.ToNullable(remindAt), Optional.ToNullable(instrumentAvailableDuringOnboarding), Optional.ToNullable(hasPlayed));
        }
    }
}

// Own missing logic of the REST client: the older Microsoft.Rest models (AppStoreInstance, Challenge, FlatLesson,
// ...) validate the models they hold with Validate(), as their own Validate() methods do; these
// models are the later Azure-era ones, so they get the same check here: a required member (one
// that the model's public constructor requires) that is null raises ValidationException.

#nullable disable

using Microsoft.Rest;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    internal static class LegacyModelValidation
    {
        /// <summary>
        /// Runs its checks in the order below and throws on the first required member that is null,
        /// so only one name is ever reported even when several are null. The second argument of
        /// ValidationException is the member's name. A null model fails with NullReferenceException
        /// at its first member access, not with ValidationException.
        /// </summary>
        public static void Validate(this User model)
        {
            if (model.IdentityIdentifier == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "IdentityIdentifier");
            }
            if (model.Nickname == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Nickname");
            }
            if (model.AuthenticationProvider == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "AuthenticationProvider");
            }
            if (model.Timestamp == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Timestamp");
            }
        }

        /// <summary>
        /// Checks the scalar members first, then walks the entries of Localizations.
        /// </summary>
        public static void Validate(this InstrumentGroup model)
        {
            if (model.InternalName == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "InternalName");
            }
            if (model.DefaultName == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "DefaultName");
            }
            // Localizations must be checked for null here, before the foreach further down, which
            // would otherwise throw NullReferenceException instead of ValidationException.
            if (model.Localizations == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Localizations");
            }
            if (model.PictureIdentifier == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "PictureIdentifier");
            }
            if (model.Timestamp == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Timestamp");
            }
            if (model.ImageIdentifier == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "ImageIdentifier");
            }
            // Runs only after every member check has passed. An InstrumentGroup with a null
            // Timestamp therefore reports Timestamp and never reaches its entries.
            foreach (var element in model.Localizations)
            {
                // Null entries are skipped through the null-conditional call. Each non-null entry
                // goes through the InstrumentGroupNameLocalization overload below, whose first
                // null member ends the whole validation.
                element?.Validate();
            }
        }

        /// <summary>
        /// Reached through the InstrumentGroup loop as well as by direct calls. It checks
        /// Iso639Key, LocalizedName and Timestamp in that order.
        /// </summary>
        public static void Validate(this InstrumentGroupNameLocalization model)
        {
            if (model.Iso639Key == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Iso639Key");
            }
            if (model.LocalizedName == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "LocalizedName");
            }
            if (model.Timestamp == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Timestamp");
            }
        }

        public static void Validate(this ClientPlaylist model)
        {
            if (model.InternalName == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "InternalName");
            }
            if (model.LocalizedName == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "LocalizedName");
            }
            if (model.ImageUrl == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "ImageUrl");
            }
        }

        /// <summary>
        /// Only requires Localizations to be non-null. Its entries are not visited here.
        /// </summary>
        public static void Validate(this EdgeLabel model)
        {
            if (model.InternalName == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "InternalName");
            }
            if (model.DefaultName == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "DefaultName");
            }
            if (model.Localizations == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Localizations");
            }
            if (model.Timestamp == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Timestamp");
            }
        }

        public static void Validate(this LessonCategory model)
        {
            if (model.InternalName == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "InternalName");
            }
            if (model.ImageUrl == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "ImageUrl");
            }
            if (model.Timestamp == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Timestamp");
            }
        }
    }
}

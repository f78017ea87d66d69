/*
 * Carries one localized display name of an accomplishment, keyed by an ISO 639 code string, for
 * JSON exchange. Accomplishment.Validate calls Validate here for each non-null entry of its list.
 */
using System;
using Newtonsoft.Json;
using Microsoft.Rest;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    public class AccomplishmentNameLocalization
    {
        public AccomplishmentNameLocalization ()
        {
        }

        /// <summary>
        /// The two Guid ids are value types, so they hold Guid.Empty when absent, and Validate
        /// cannot catch that.
        /// </summary>
        public AccomplishmentNameLocalization (Guid id, Guid accomplishmentId, string iso639Key, string localizedName, byte[] timestamp)
        {
            Id = id;
            AccomplishmentId = accomplishmentId;
            Iso639Key = iso639Key;
            LocalizedName = localizedName;
            Timestamp = timestamp;
        }

        [JsonProperty(PropertyName = "id")]
        public Guid Id { get; set; }

        [JsonProperty(PropertyName = "accomplishmentId")]
        public Guid AccomplishmentId { get; set; }

        [JsonProperty(PropertyName = "iso639Key")]
        public string Iso639Key { get; set; }

        [JsonProperty(PropertyName = "localizedName")]
        public string LocalizedName { get; set; }

        [JsonProperty(PropertyName = "timestamp")]
        public byte[] Timestamp { get; set; }

        /// <summary>
        /// Checks run in declaration order and stop at the first null. String contents are not
        /// checked, including whether Iso639Key is a real language code.
        /// </summary>
        public virtual void Validate()
        {
            if (Iso639Key == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Iso639Key");
            }
            if (LocalizedName == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "LocalizedName");
            }
            if (Timestamp == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Timestamp");
            }
        }
    }
}

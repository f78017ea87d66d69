/*
 * Carries one localized name of a campaign entry, keyed by an ISO 639 code string, for JSON
 * exchange. It has the same shape and rules as the other name localization models: Validate throws
 * for the first null among Iso639Key, LocalizedName and Timestamp.
 */
using System;
using Newtonsoft.Json;
using Microsoft.Rest;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    public class CampaignEntryNameLocalization
    {
        public CampaignEntryNameLocalization ()
        {
        }

        /// <summary>
        /// CampaignEntryId ties this name to its entry by Guid only. No entry object is held, and
        /// nothing here checks that the id refers to an existing entry.
        /// </summary>
        public CampaignEntryNameLocalization (Guid id, Guid campaignEntryId, string iso639Key, string localizedName, byte[] timestamp)
        {
            Id = id;
            CampaignEntryId = campaignEntryId;
            Iso639Key = iso639Key;
            LocalizedName = localizedName;
            Timestamp = timestamp;
        }

        [JsonProperty(PropertyName = "id")]
        public Guid Id { get; set; }

        [JsonProperty(PropertyName = "campaignEntryId")]
        public Guid CampaignEntryId { get; set; }

        [JsonProperty(PropertyName = "iso639Key")]
        public string Iso639Key { get; set; }

        [JsonProperty(PropertyName = "localizedName")]
        public string LocalizedName { get; set; }

        [JsonProperty(PropertyName = "timestamp")]
        public byte[] Timestamp { get; set; }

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

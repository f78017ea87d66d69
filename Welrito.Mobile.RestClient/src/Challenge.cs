/*
 * Models a timed challenge: its names and localizations, its instrument group, a ValidFrom to
 * ValidTo window, and the entries to be played, all mapped to JSON keys. Validate first requires
 * every reference property except ImageUrl to be non-null, throwing for the first one missing. It
 * then descends into each localization, the instrument group and each entry. A failure deep inside
 * an entry, such as a null GeneralTrack, surfaces from this call.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Microsoft.Rest;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    public class Challenge
    {
        public Challenge ()
        {
        }

        /// <summary>
        /// ImageUrl is the only optional parameter, and it is also the only reference property
        /// Validate leaves unchecked.
        /// </summary>
        public Challenge (Guid id, string internalName, string defaultName, IList<ChallengeNameLocalization> localizations, InstrumentGroup instrumentGroup, DateTime validFrom, DateTime validTo, IList<ChallengeEntry> entries, string iconIdentifier, bool notifiedUsersAboutEnd, byte[] timestamp, string imageUrl = default)
        {
            Id = id;
            InternalName = internalName;
            DefaultName = defaultName;
            Localizations = localizations;
            InstrumentGroup = instrumentGroup;
            ValidFrom = validFrom;
            ValidTo = validTo;
            Entries = entries;
            IconIdentifier = iconIdentifier;
            ImageUrl = imageUrl;
            NotifiedUsersAboutEnd = notifiedUsersAboutEnd;
            Timestamp = timestamp;
        }

        [JsonProperty(PropertyName = "id")]
        public Guid Id { get; set; }

        [JsonProperty(PropertyName = "internalName")]
        public string InternalName { get; set; }

        [JsonProperty(PropertyName = "defaultName")]
        public string DefaultName { get; set; }

        [JsonProperty(PropertyName = "localizations")]
        public IList<ChallengeNameLocalization> Localizations { get; set; }

        [JsonProperty(PropertyName = "instrumentGroup")]
        public InstrumentGroup InstrumentGroup { get; set; }

        /// <summary>
        /// ValidFrom and ValidTo are plain DateTime values, and nothing here checks that ValidFrom
        /// comes before ValidTo.
        /// </summary>
        [JsonProperty(PropertyName = "validFrom")]
        public DateTime ValidFrom { get; set; }

        [JsonProperty(PropertyName = "validTo")]
        public DateTime ValidTo { get; set; }

        [JsonProperty(PropertyName = "entries")]
        public IList<ChallengeEntry> Entries { get; set; }

        [JsonProperty(PropertyName = "iconIdentifier")]
        public string IconIdentifier { get; set; }

        [JsonProperty(PropertyName = "imageUrl")]
        public string ImageUrl { get; set; }

        /// <summary>
        /// Value-type flag, so a missing JSON key leaves it false.
        /// </summary>
        [JsonProperty(PropertyName = "notifiedUsersAboutEnd")]
        public bool NotifiedUsersAboutEnd { get; set; }

        [JsonProperty(PropertyName = "timestamp")]
        public byte[] Timestamp { get; set; }

        /// <summary>
        /// The class's own null checks run before any nested ones. For example, with Entries null
        /// and a bad localization, the exception names Entries. Empty Localizations or Entries
        /// lists pass.
        /// </summary>
        public virtual void Validate()
        {
            if (InternalName == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "InternalName");
            }
            if (DefaultName == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "DefaultName");
            }
            if (Localizations == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Localizations");
            }
            if (InstrumentGroup == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "InstrumentGroup");
            }
            if (Entries == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Entries");
            }
            if (IconIdentifier == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "IconIdentifier");
            }
            if (Timestamp == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Timestamp");
            }
            if (Localizations != null)
            {
                foreach (var element in Localizations)
                {
                    if (element != null)
                    {
                        element.Validate();
                    }
                }
            }
            if (InstrumentGroup != null)
            {
                InstrumentGroup.Validate();
            }
            if (Entries != null)
            {
                // Null entries are skipped. Each other entry validates its GeneralTrack in turn,
                // so one bad track fails the whole challenge.
                foreach (var element1 in Entries)
                {
                    if (element1 != null)
                    {
                        element1.Validate();
                    }
                }
            }
        }
    }
}

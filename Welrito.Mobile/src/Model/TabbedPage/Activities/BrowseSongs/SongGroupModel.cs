/*
 * Card data for one song group in the browse-songs lists, or, when the group is null, a card that
 * has only its layout flags and category id set. The public constructor copies the group's texts
 * and builds one GeneralTrackGroupEntryModel per entry, marking the first and last. The protected
 * constructor copies another instance for subclasses. Equality and hashing depend on Id alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.Model.TabbedPage.Activities.BrowseSongs
{
    public class SongGroupModel : IEquatable<SongGroupModel>
    {
        public bool NeedLeftMargin { get; }

        public bool IsSeeAll { get; }

        public Guid CategoryId { get; }

        public Guid Id { get; }

        public IReadOnlyList<GeneralTrackGroupEntryModel> Difficulties { get; }

        public string LocalizedName { get; }

        public string ComposerName { get; }

        public string AudioUrl { get; }

        public string ImageUrl { get; }

        /// <summary>
        /// This is a shallow copy: the Difficulties list is shared with the source, not duplicated.
        /// </summary>
        protected SongGroupModel(SongGroupModel songGroupModel)
        {
            NeedLeftMargin = songGroupModel.NeedLeftMargin;
            IsSeeAll = songGroupModel.IsSeeAll;
            CategoryId = songGroupModel.CategoryId;
            Id = songGroupModel.Id;
            Difficulties = songGroupModel.Difficulties;
            LocalizedName = songGroupModel.LocalizedName;
            ComposerName = songGroupModel.ComposerName;
            AudioUrl = songGroupModel.AudioUrl;
            ImageUrl = songGroupModel.ImageUrl;
        }

        public SongGroupModel(
            bool needLeftMargin,
            bool isSeeAll,
            ClientGeneralTrackGroup generalTrackGroup,
            Guid currentInstrumentId,
            Guid categoryId)
        {
            NeedLeftMargin = needLeftMargin;
            IsSeeAll = isSeeAll;
            CategoryId = categoryId;

            // With no group, Id stays Guid.Empty and Difficulties stays null, so all such
            // placeholder cards are equal through the typed Equals.
            if (generalTrackGroup == null) return;

            Id = generalTrackGroup.Id;
            LocalizedName = generalTrackGroup.LocalizedName;
            ComposerName = generalTrackGroup.ComposerName;
            AudioUrl = generalTrackGroup.AudioUrl;
            ImageUrl = generalTrackGroup.ImageUrl;

            // For three entries, index 0 gets isFirst and index 2 gets isLast; a single entry is
            // both first and last.
            Difficulties = generalTrackGroup.Entries.Select(
                                                (entry, i) => new GeneralTrackGroupEntryModel(
                                                                            currentInstrumentId,
                                                                                  entry,
                                                                                  generalTrackGroup,
                                                                                  isFirst: i == 0,
                                                                                  isLast: i == generalTrackGroup.Entries.Count - 1))
                                            .ToList();
        }

        public bool Equals(SongGroupModel other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Only Id is compared, so the same group shown under two categories counts as equal
            // despite different CategoryId or margin flags.
            return Id.Equals(other.Id);
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // This overload requires an exact type match, so a subclass instance never equals a
            // base instance here, even though the typed Equals would accept it.
            if (obj.GetType() != GetType()) return false;

            return Equals((SongGroupModel)obj);
        }

        /// <summary>
        /// Hashing uses only Id, which keeps it consistent with Equals.
        /// </summary>
        public override int GetHashCode() => Id.GetHashCode();
    }
}

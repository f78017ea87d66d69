/*
 * Turns one difficulty level of a song group into a playable entry. It builds a flat client track
 * from the level's fields plus the group's name, composer and image, and passes that track to the
 * base entry. On top of the base, it adds the level's own dot, background and text colors, first
 * and last flags for the list layout, and a selection flag that raises change notifications.
 */
using System;
using Welrito.Mobile.RestClient.Proxy.Models;
using Xamarin.Forms;

namespace Welrito.Mobile.Model.TabbedPage.Activities
{
    /// <summary>
    /// One difficulty level of a song group, as the song detail sheet lists it; playing it plays
    /// the level's general track.
    /// </summary>
    public class GeneralTrackGroupEntryModel : GeneralTrackEntryModel
    {
        private bool _isSelected;

        /// <summary>
        /// The base is called without a premium flag, so IsUserPremium starts as false.
        /// </summary>
        public GeneralTrackGroupEntryModel(Guid currentInstrumentId, ClientGeneralTrackGroupEntry entry, ClientGeneralTrackGroup generalTrackGroup, bool isFirst, bool isLast)
            : base(ToClientGeneralTrack(entry, generalTrackGroup), currentInstrumentId)
        {
            Entry = entry;
            IsFirstElement = isFirst;
            IsLastElement = isLast;
            DifficultyCategoryDotColor = ToColor(entry.DifficultyCategoryDotColor);
            // These colors replace the base difficulty colors through the base's protected
            // setters; an empty hex gives Color.Default.
            DifficultyCategoryColor = ToColor(entry.DifficultyCategoryColor);
            DifficultyCategoryTextColor = ToColor(entry.DifficultyCategoryTextColor);
        }

        public ClientGeneralTrackGroupEntry Entry { get; }

        public bool IsFirstElement { get; }

        public bool IsLastElement { get; }

        public Color DifficultyCategoryDotColor { get; }

        /// <summary>
        /// Reads the level's own solo track URL instead of the instrument track that the base
        /// consults.
        /// </summary>
        public override bool IsSoloTrackPresent => !string.IsNullOrEmpty(Entry.SoloTrackUrl);

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        private static Color ToColor(string hex) => string.IsNullOrEmpty(hex) ? Color.Default : Color.FromHex(hex);

        /// <summary>
        /// The group entry carries the fields of its general track: the song as the app plays it
        /// (score, audio, beat, difficulty, sensitivities).
        /// </summary>
        private static ClientGeneralTrack ToClientGeneralTrack(ClientGeneralTrackGroupEntry entry, ClientGeneralTrackGroup generalTrackGroup)
        {
            // The name, composer and cover come from the group and are shared by all its levels.
            // The play data, score URLs and difficulty come from this level, and the id is the
            // level's general track.
            return new ClientGeneralTrack(entry.GeneralTrackId, generalTrackGroup.LocalizedName, generalTrackGroup.ComposerName,
                entry.AssessmentBpm, entry.BeatDurationNumerator, entry.BeatDurationDenominator, false, entry.PlayType,
                entry.DifficultyCategoryInternalName, entry.DifficultyCategoryLocalizedName, entry.DifficultyCategoryLevel,
                entry.IntonationSensitivity, entry.RhythmSensitivity, entry.StabilitySensitivity)
            {
                MusicXmlUrl = entry.MusicXmlUrl,
                SoloTrackUrl = entry.SoloTrackUrl,
                BackingTrackUrl = entry.BackingTrackUrl,
                ImageUrl = generalTrackGroup.ImageUrl,
            };
        }
    }
}

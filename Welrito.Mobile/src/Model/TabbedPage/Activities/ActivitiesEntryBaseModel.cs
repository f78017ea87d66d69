/*
 * Holds the display and play state of one entry in the activity lists. It can be built from the
 * nested server track, with its localizations, composer person and difficulty category, or from
 * the flat client track, which already carries localized text. Mutable state such as the
 * highscore, medal, favourite and download flags goes through Prism's SetProperty, which raises a
 * change only when the value differs. The derived flags HasAccomplishment,
 * AccomplishmentPictureIdentifier and IsUserAllowedToPlaySong have no field of their own, so the
 * setters they read refresh them with explicit RaisePropertyChanged calls. Server results reach
 * the entry through the SetResult overloads, which all end in SetOrUpdateResult.
 */
using System;
using System.Globalization;
using System.Linq;
using Prism.Mvvm;
using Welrito.Mobile.RestClient.Proxy.Models;
using Xamarin.Forms;

namespace Welrito.Mobile.Model.TabbedPage.Activities
{
    /// <summary>
    /// One playable entry (song, exercise, challenge entry, level entry): the song for the current
    /// instrument, the user's score and medal on it, and the state the lists show (listening,
    /// downloading, favourite, premium gate).
    /// </summary>
    public abstract class ActivitiesEntryBaseModel : BindableBase, IHasSongInfo
    {
        private bool _isCurrentSongToPlay;
        private double _highscore;
        private AccomplishmentModel _accomplishment;
        private bool _listenModeIsActive;
        private bool _isDownloadingAudio;
        private bool _isUserPremium;
        private bool _isSongPremium;
        private bool _isSongFavorite;
        private bool _isUpdatingAsFavorite;
        private bool _showTutorialHint;

        /// <summary>
        /// With a null track only Id and the user's premium flag are set. GeneralTrack stays null,
        /// so PlayType falls back to its default, InternalName is null and IsSoloTrackPresent is
        /// false, while Title, Composer and the difficulty fields keep their defaults.
        /// </summary>
        protected ActivitiesEntryBaseModel(Guid currentInstrumentId, GeneralTrack generalTrack, Guid id, bool isUserPremium)
        {
            Id = id;
            _isUserPremium = isUserPremium;
            if (generalTrack == null)
            {
                return;
            }

            GeneralTrack = new GeneralTrackModel(generalTrack, currentInstrumentId);
            // Picks the localization whose Iso639Key equals the UI culture's two-letter code, for
            // example "de". When Localizations is null or no entry matches, the track's
            // DefaultName is used.
            Title = generalTrack.Localizations?.FirstOrDefault(l => l.Iso639Key == CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)?.LocalizedName
                    ?? generalTrack.DefaultName;
            Composer = GetComposerName(generalTrack.Composer);
            DifficultyInternalName = generalTrack.DifficultyCategory?.InternalName;
            // Without a difficulty category the level is 0 and the category names are null.
            DifficultyLevel = generalTrack.DifficultyCategory?.Level ?? 0;
            DifficultyCategoryName = generalTrack.DifficultyCategory?.DefaultName;
            // The color is parsed only for a non-empty value; otherwise DifficultyCategoryColor
            // keeps its default.
            if (!string.IsNullOrEmpty(generalTrack.DifficultyCategory?.Color))
                DifficultyCategoryColor = Color.FromHex(generalTrack.DifficultyCategory.Color);
            // The field is written directly, so no change notification is raised while the entry
            // is being built.
            _isSongPremium = generalTrack.IsPremium;
        }

        protected ActivitiesEntryBaseModel(ClientGeneralTrack clientGeneralTrack, bool isUserPremium)
        {
            // Unlike the other two constructors, this one dereferences the track at once, so the
            // track must not be null, and the id is the track's own.
            Id = clientGeneralTrack.Id;
            _isUserPremium = isUserPremium;
            // The track model is built without an instrument id.
            GeneralTrack = new GeneralTrackModel(clientGeneralTrack);
            Title = clientGeneralTrack.LocalizedName;
            Composer = clientGeneralTrack.ComposerName;
            DifficultyInternalName = clientGeneralTrack.DifficultyCategoryInternalName;
            DifficultyLevel = clientGeneralTrack.DifficultyCategoryLevel;
            DifficultyCategoryName = clientGeneralTrack.DifficultyCategoryLocalizedName;
            ImageUrl = clientGeneralTrack.ImageUrl;
            _isSongPremium = clientGeneralTrack.IsPremium;
        }

        /// <summary>
        /// For the learn path's exercises, whose song comes in the flat client form.
        /// </summary>
        protected ActivitiesEntryBaseModel(Guid currentInstrumentId, ClientGeneralTrack clientGeneralTrack, Guid id, bool isUserPremium)
        {
            // The id comes from the caller (the exercise's id), not from the track.
            Id = id;
            _isUserPremium = isUserPremium;
            // A null track leaves the same partly filled entry as the first constructor does.
            if (clientGeneralTrack == null)
            {
                return;
            }

            GeneralTrack = new GeneralTrackModel(clientGeneralTrack);
            Title = clientGeneralTrack.LocalizedName;
            Composer = clientGeneralTrack.ComposerName;
            DifficultyInternalName = clientGeneralTrack.DifficultyCategoryInternalName;
            DifficultyLevel = clientGeneralTrack.DifficultyCategoryLevel;
            DifficultyCategoryName = clientGeneralTrack.DifficultyCategoryLocalizedName;
            ImageUrl = clientGeneralTrack.ImageUrl;
            _isSongPremium = clientGeneralTrack.IsPremium;
        }

        /// <summary>
        /// The entry's own id (the general track's for songs, the exercise's for exercises...).
        /// </summary>
        public Guid Id { get; }

        public GeneralTrackModel GeneralTrack { get; }

        /// <summary>
        /// Falls back to the enum's default when there is no track.
        /// </summary>
        public Welrito.Common.SharedDomain.PlayType PlayType => GeneralTrack?.PlayType ?? default;

        public string InternalName => GeneralTrack?.InternalName;

        public string Title { get; protected set; }

        public string Composer { get; protected set; }

        public string DifficultyInternalName { get; protected set; }

        public int DifficultyLevel { get; protected set; }

        /// <summary>
        /// The song's cover, as the challenge's song list shows it.
        /// </summary>
        public string ImageUrl { get; protected set; }

        public string DifficultyCategoryName { get; protected set; }

        public Color DifficultyCategoryColor { get; protected set; }

        public Color DifficultyCategoryTextColor { get; protected set; }

        public bool IsCurrentSongToPlay
        {
            get => _isCurrentSongToPlay;
            set => SetProperty(ref _isCurrentSongToPlay, value);
        }

        public double Highscore
        {
            get => _highscore;
            set => SetProperty(ref _highscore, value);
        }

        public AccomplishmentModel Accomplishment
        {
            get => _accomplishment;
            set
            {
                // SetProperty notifies for Accomplishment only when the value changes. The two
                // computed properties below are raised on every set because they have no setter of
                // their own.
                SetProperty(ref _accomplishment, value);
                RaisePropertyChanged(nameof(HasAccomplishment));
                RaisePropertyChanged(nameof(AccomplishmentPictureIdentifier));
            }
        }

        public bool HasAccomplishment => Accomplishment != null;

        /// <summary>
        /// Without a medal the list shows the empty medal picture.
        /// </summary>
        public string AccomplishmentPictureIdentifier => HasAccomplishment ? Accomplishment.PictureIdentifier : "AccomplishmentEmpty.svg";

        /// <summary>
        /// A song has a solo track when the current instrument's track names one.
        /// </summary>
        public virtual bool IsSoloTrackPresent => !string.IsNullOrEmpty(GeneralTrack?.TrackForInstrumentFromWeb?.SoloTrackOpusUrl);

        public bool IsSongPremium
        {
            get => _isSongPremium;
            protected set
            {
                // The setter is protected so derived entries can replace the song's flag after
                // construction, as the campaign level does with its premium override. The access
                // check is re-raised because it reads this value.
                SetProperty(ref _isSongPremium, value);
                RaisePropertyChanged(nameof(IsUserAllowedToPlaySong));
            }
        }

        public bool IsUserPremium
        {
            get => _isUserPremium;
            set
            {
                // Changing the user's premium state re-raises IsUserAllowedToPlaySong, so the
                // premium gates update without rebuilding the entry.
                SetProperty(ref _isUserPremium, value);
                RaisePropertyChanged(nameof(IsUserAllowedToPlaySong));
            }
        }

        /// <summary>
        /// Free songs are always playable; premium songs only for premium users.
        /// </summary>
        public bool IsUserAllowedToPlaySong => !IsSongPremium || IsUserPremium;

        /// <summary>
        /// Set on the first challenge entry once the challenge hint is confirmed.
        /// </summary>
        public bool ShowTutorialHint
        {
            get => _showTutorialHint;
            set => SetProperty(ref _showTutorialHint, value);
        }

        public bool ListenModeIsActive
        {
            get => _listenModeIsActive;
            set => SetProperty(ref _listenModeIsActive, value);
        }

        public bool IsDownloadingAudio
        {
            get => _isDownloadingAudio;
            set => SetProperty(ref _isDownloadingAudio, value);
        }

        public bool IsSongFavorite
        {
            get => _isSongFavorite;
            set => SetProperty(ref _isSongFavorite, value);
        }

        public bool IsUpdatingAsFavorite
        {
            get => _isUpdatingAsFavorite;
            set => SetProperty(ref _isUpdatingAsFavorite, value);
        }

        /// <summary>
        /// The property is virtual so a derived entry can report false; the base lets every entry
        /// be marked as a favourite.
        /// </summary>
        public virtual bool IsFavorable => true;

        /// <summary>
        /// Each overload reads Accomplishment and PersonalHighscore from its server result, which
        /// must not be null, and hands them to SetOrUpdateResult.
        /// </summary>
        public void SetResult(GeneralTrackIdWithClientAccomplishment result) => SetOrUpdateResult(result.Accomplishment, result.PersonalHighscore);

        public void SetResult(ExerciseIdWithClientAccomplishment result) => SetOrUpdateResult(result.Accomplishment, result.PersonalHighscore);

        public void SetResult(ChallengeEntryIdWithClientAccomplishment result) => SetOrUpdateResult(result.Accomplishment, result.PersonalHighscore);

        public void SetResult(LevelEntryIdWithClientAccomplishment result) => SetOrUpdateResult(result.Accomplishment, result.PersonalHighscore);

        /// <summary>
        /// Takes a new score and medal; a null medal keeps the one shown before.
        /// </summary>
        public void SetOrUpdateResult(ClientAccomplishment accomplishment, double highscore)
        {
            // A null medal leaves the current one in place, while the score is always overwritten.
            // For example, an entry that shows a medal and then gets a result with no medal and a
            // score of 80 keeps its medal and shows 80.
            if (accomplishment != null)
            {
                Accomplishment = new AccomplishmentModel(accomplishment);
            }

            Highscore = highscore;
        }

        private static string GetComposerName(Person composer)
        {
            if (composer == null)
            {
                return null;
            }

            // The last name comes first: Lastname A and Firstname B give "A B". An empty or null
            // first name gives the last name alone, which may itself be null.
            return string.IsNullOrEmpty(composer.Firstname) ? composer.Lastname : $"{composer.Lastname} {composer.Firstname}";
        }
    }
}

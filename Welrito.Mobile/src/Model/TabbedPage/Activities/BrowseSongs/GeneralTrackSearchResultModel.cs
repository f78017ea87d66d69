/*
 * Bindable view model for one song search result. The constructor fixes the track's title,
 * composer and difficulty data, and SetResult later adds the user's highscore and accomplishment.
 * Most displayed values are derived properties, so each setter that feeds them raises change
 * notifications for its dependents by hand. The play button image comes from a chain: the premium
 * image if the user may not play, else the replay image once a result is set, else the play image.
 */
using System;
using Prism.Mvvm;
using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.Model.TabbedPage.Activities.BrowseSongs
{
    public class GeneralTrackSearchResultModel : BindableBase, IHasSongInfo
    {
        private double _highScore;
        private AccomplishmentModel _accomplishment;
        private bool _showReplaySymbol;
        private bool _listenModeIsActive;
        private bool _isDownloadingAudio;
        private bool _isSongFavorite;
        private bool _isSongPremium;
        private bool _isUserPremium;
        private bool _isUpdatingAsFavorite;

        public bool IsCurrentSongToPlay { get; }
        public string Title { get; }
        public string Composer { get; }

        public double DifficultyFillRate { get; }

        public int MaxDifficulty { get; }

        public string DifficultyInternalName { get; }

        public int DifficultyLevel { get; }

        public double Highscore
        {
            set => SetProperty(ref _highScore, value);
            get => _highScore;
        }

        public Guid GeneralTrackId { get; }

        public AccomplishmentModel Accomplishment
        {
            set
            {
                // HasAccomplishment and AccomplishmentPictureIdentifier are computed from this
                // field, so they are raised explicitly after it changes.
                SetProperty(ref _accomplishment, value);
                RaisePropertyChanged(nameof(HasAccomplishment));
                RaisePropertyChanged(nameof(AccomplishmentPictureIdentifier));
            }
            get => _accomplishment;
        }

        public bool HasAccomplishment => Accomplishment != null;

        public bool ShowReplaySymbol
        {
            get => _showReplaySymbol;
            set
            {
                SetProperty(ref _showReplaySymbol, value);
                RaisePropertyChanged(nameof(PlayReplayPremiumSymbol));
            }
        }

        public string PlayReplaySymbol => ShowReplaySymbol ? "SongEntryReplaySymbol.png" : "SongEntryPlaySymbol.png";
        /// <summary>
        /// A free song, or any song for a premium user, gets the play or replay image. A premium
        /// song with a non-premium user gets the premium image whatever ShowReplaySymbol says.
        /// </summary>
        public string PlayReplayPremiumSymbol => IsUserAllowedToPlaySong ? PlayReplaySymbol: "song_entry_premium_symbol.png";

        public bool IsUserAllowedToPlaySong => !IsSongPremium || IsUserPremium;
        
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

        public bool IsFavorable => true;

        /// <summary>
        /// For example, level 3 of a maximum of 5 shows "3/5".
        /// </summary>
        public string DifficultyLabel => $"{DifficultyLevel}/{MaxDifficulty}";

        /// <summary>
        /// Search results do always show the best general track (= the general track with the highest relative difficulty). That track can never have a solo track because a solo track always has a lower relative difficulty than its main track.
        /// </summary>
        public bool IsSoloTrackPresent => false;

        /// <summary>
        /// Falls back to the empty accomplishment image when no accomplishment is set.
        /// </summary>
        public string AccomplishmentPictureIdentifier => HasAccomplishment ? Accomplishment?.PictureIdentifier : "AccomplishmentEmpty.svg";
        
        /// <summary>
        /// Private and assigned only in the constructor, so a result's premium state is fixed once
        /// built; the setter still raises the two dependent properties.
        /// </summary>
        private bool IsSongPremium
        {
            get => _isSongPremium;
            set
            {
                SetProperty(ref _isSongPremium, value);
                RaisePropertyChanged(nameof(PlayReplayPremiumSymbol));
                RaisePropertyChanged(nameof(IsUserAllowedToPlaySong));
            }
        }

        public bool IsUserPremium
        {
            get => _isUserPremium;
            set
            {
                SetProperty(ref _isUserPremium, value);
                RaisePropertyChanged(nameof(PlayReplayPremiumSymbol));
                RaisePropertyChanged(nameof(IsUserAllowedToPlaySong));
            }
        }

        public bool IsUpdatingAsFavorite
        {
            get => _isUpdatingAsFavorite;
            set => SetProperty(ref _isUpdatingAsFavorite, value);
        }

        public GeneralTrackSearchResultModel(Guid generalTrackId, string generalTrackLocalizedName,
            string composerLastname, double difficultyRelativeDifficulty,
            string composerFirstname, int maxDifficulty, string difficultyInternalName, int difficultyLevel,
            bool isSongPremium, bool isUserPremium)
        {
            GeneralTrackId = generalTrackId;
            Title = generalTrackLocalizedName;
            DifficultyFillRate = difficultyRelativeDifficulty;
            MaxDifficulty = maxDifficulty;
            DifficultyInternalName = difficultyInternalName;
            DifficultyLevel = difficultyLevel;
            Composer = GetComposerName(composerFirstname, composerLastname);
            IsSongPremium = isSongPremium;
            // Both go through their setters, so the dependent notifications fire during
            // construction as well.
            IsUserPremium = isUserPremium;
        }

        /// <summary>
        /// Throws on a null argument. A null accomplishment inside the argument is allowed and is
        /// handled by InternalSetResult.
        /// </summary>
        public void SetResult(GeneralTrackIdWithAccomplishment generalTrackIdWithAccomplishment)
        {
            if (generalTrackIdWithAccomplishment == null)
            {
                throw new ArgumentNullException(nameof(generalTrackIdWithAccomplishment));
            }

            InternalSetResult(generalTrackIdWithAccomplishment.Accomplishment,
                generalTrackIdWithAccomplishment.PersonalHighscore);
        }

        private void InternalSetResult(Accomplishment accomplishment, double highscore)
        {
            // A null accomplishment leaves any existing one in place rather than clearing it.
            if(accomplishment != null)
            {
                Accomplishment = new AccomplishmentModel(accomplishment);
            }

            Highscore = highscore;
            // Having a result switches the play image to the replay image, unless the premium
            // image takes precedence.
            ShowReplaySymbol = true;
        }

        /// <summary>
        /// Builds the last name, a space, then the first name. With a null or empty first name only
        /// the last name is returned, with no trailing space.
        /// </summary>
        private string GetComposerName(string composerFirstname, string composerLastname)
        {
            var builder = new System.Text.StringBuilder();
            builder.Append(composerLastname);

            if (string.IsNullOrEmpty(composerFirstname))
            {
                return builder.ToString();
            }

            builder.Append(' ');
            builder.Append(composerFirstname);

            return builder.ToString();
        }
    }
}

/*
 * Song details and score for an activity entry, with read-only information plus settable flags for
 * listen mode, audio download, premium status, favorite state and favorite updates.
 */
namespace Welrito.Mobile.Model.TabbedPage.Activities
{
    public interface IHasSongInfo
    {
        bool IsCurrentSongToPlay { get; }
        string Title { get; }
        string Composer { get; }
        string DifficultyInternalName { get; }
        
        int DifficultyLevel { get; }
        
        double Highscore { get; }
        bool HasAccomplishment { get; }
        bool IsSoloTrackPresent { get; }
        bool IsUserAllowedToPlaySong { get; }
        bool ListenModeIsActive { get; set; }
        bool IsDownloadingAudio { get; set; }
        AccomplishmentModel Accomplishment { get; set; }
        bool IsUserPremium { get; set; }
        bool IsSongFavorite { get; set; }
        bool IsUpdatingAsFavorite { get; set; }
        /// <summary>
        /// Read-only, unlike IsSongFavorite, so callers cannot set it and only the implementation
        /// decides it.
        /// </summary>
        bool IsFavorable { get; }
    }
}

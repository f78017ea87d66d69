/*
 * An onboarding choice for a song, using its title and internal name; a blank image URL falls back
 * to the bundled default_song_cover.png.
 */
namespace Welrito.Mobile.Model.Onboarding
{
    public class OnboardingSongModel : OnboardingChoiceModel
    {
        public TabbedPage.Activities.GeneralTrackEntryModel Song { get; }

        public string ImageUrl { get; }

        public OnboardingSongModel(TabbedPage.Activities.GeneralTrackEntryModel song, int ordinal) : base(song.Title, song.InternalName, ordinal)
        {
            Song = song;
            ImageUrl = string.IsNullOrWhiteSpace(song.ImageUrl) ? "default_song_cover.png" : song.ImageUrl;
        }
    }
}

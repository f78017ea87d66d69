/*
 * Display fields for a public challenge entry: title, rank text with visibility flag, weeks-ago
 * text, background color and image.
 */
using Xamarin.Forms;

namespace Welrito.Mobile.Model.TabbedPage.Profile
{
    public interface IPublicChallengeWithRankInfoData
    {
        string RankText { get; set; }
        bool ShowRankText { get; set; }
        string WeeksAgoText { get; set; }
        Color TopBackgroundColor { get; set; }
        string Title { get; set; }
        string BackgroundImageSource { get; set; }
    }
}

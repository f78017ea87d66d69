/*
 * Partial-class half of the song detail sheet that overrides how it responds to safe-area insets.
 */
using Welrito.Mobile.Views.Base;

namespace Welrito.Mobile.Views.TabbedPage.Activities.BrowseSongs;

public partial class SongDetailSheet
{
    public override void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
    {
        // The passed insets are discarded, and every call resets padding to zero.
        Padding = new Thickness(0);
    }
}

/*
 * Routing effect resolved under "WelritoApp.BlankEntryEffect" that carries a Padding value and a
 * flag saying whether that padding should override the default.
 */
using Xamarin.Forms;

namespace Welrito.Mobile.Effects
{
    /// <summary>
    /// Entry without border https://forums.xamarin.com/discussion/104619/editor-without-border-on-uwp-platform
    /// </summary>
    public class BlankEntryEffect : RoutingEffect
    {
        public BlankEntryEffect() : base("WelritoApp.BlankEntryEffect") { }
        public Thickness Padding { get; set; }
        public bool PaddingOverrideEnabled { get; set; }

    }
}

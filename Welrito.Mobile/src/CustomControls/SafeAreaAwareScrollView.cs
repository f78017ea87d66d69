/*
 * A ScrollView carrying a bounce flag that defaults to enabled; this class only stores it.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Application = Xamarin.Forms.Application;

namespace Welrito.Mobile.CustomControls {
    public class SafeAreaAwareScrollView : ScrollView {
        public bool IsBouncingEnabled { get; set; } = true;
    }
}

/*
 * Code-behind for an onboarding page that loads its XAML, registers a gradient element with the
 * base page and pads content by safe-area insets.
 */
using Welrito.Mobile.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Onboarding;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class PushNotificationAccessPage : PrismPageBase
{
    public PushNotificationAccessPage()
    {
        InitializeComponent();
        // Must follow InitializeComponent, because GradientWrapper stays null until the XAML is
        // loaded.
        RegisterSkiaComponent(GradientWrapper);
    }
    
    public override void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
    {
        SafeAreaWrapper.Padding = safeAreaInsets;
    }
}

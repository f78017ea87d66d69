/*
 * Profile tab root view that pads itself by the safe-area insets it receives, leaving the bottom
 * edge unpadded.
 */
using Welrito.Mobile.Interfaces.UI;
using System.CodeDom.Compiler;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.TabbedPage.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfileRoot : ContentView, ISafeAreaInsetsAware
    {
        public ProfileRoot()
        {
            InitializeComponent();
        }

        public void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
        {
            // Thickness is a struct, so this changes only the local copy before it becomes
            // Padding.
            safeAreaInsets.Bottom = 0;
            Padding = safeAreaInsets;
        }
    }
}

/*
 * Code-behind for a Xamarin.Forms page whose layout lives wholly in its XAML file.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Welrito.Mobile.ViewModels.Obsolete.TabbedPages.Profile;
using Welrito.Mobile.Common.Dependencies;

namespace Welrito.Mobile.Views.Obsolete.TabbedPages.Profile
{
    [XamlFilePath("Views/Obsolete/TabbedPages/Profile/AddFriendsPage.xaml")]
    public partial class AddFriendsPage : BasePage
    {
        public AddFriendsPage()
        {
            // Builds the XAML-declared controls; it must run before any named element is used.
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for a chat page built on the shared BasePage, with all of its visible content coming
 * from its XAML markup.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.DeviceOrientation.Abstractions;
using Welrito.Mobile.ViewModels.Obsolete.TabbedPages.Profile;
using Welrito.Mobile.Common.API.Realtime;
using Welrito.Mobile.Common.Dependencies;

namespace Welrito.Mobile.Views.Obsolete.TabbedPages.Profile
{
    [XamlFilePath("Views/Obsolete/TabbedPages/Profile/ChatPage.xaml")]
    public partial class ChatPage : BasePage
    {
        public ChatPage()
        {
            // Loads the markup so the page has its controls.
            InitializeComponent();
        }
    }
}

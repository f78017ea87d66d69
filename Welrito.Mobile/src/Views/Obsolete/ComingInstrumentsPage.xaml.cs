/*
 * Code-behind for a XAML page whose web view hands mailto links to the device instead of loading
 * them itself.
 */
using System;
using Welrito.Mobile.ViewModels.Obsolete;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Obsolete
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ComingInstrumentsPage : BasePage
    {
        public ComingInstrumentsPage()
        {
            InitializeComponent();
        }

        private void ComingInstrumentsWebView_OnNavigating(object sender, WebNavigatingEventArgs args)
        {
            // Any URL starting with "mailto" is opened by the system handler; cancelling stops the
            // web view from loading it.
            if (args.Url.StartsWith("mailto"))
            {
                var uri = new Uri(args.Url);
                Device.OpenUri(uri);
                args.Cancel = true;
            }
        }
    }
}

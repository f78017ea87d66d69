/*
 * Code-behind for a compiled XAML popup page that passes its class logger to the popup base page
 * and loads its markup when constructed.
 */
using NLog;
using Welrito.Mobile.Views.Base;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Subscription
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SubscriptionRestoreFailedPopUpPage : PrismPopupPageBase
    {
        public SubscriptionRestoreFailedPopUpPage() : base(LogManager.GetCurrentClassLogger())
        {
            // Builds the XAML-declared content, so named elements are null until this call.
            InitializeComponent();
        }
    }
}

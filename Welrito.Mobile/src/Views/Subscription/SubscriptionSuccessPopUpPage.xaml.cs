/*
 * Code-behind for a popup page that gives its popup base a logger and then builds the page from
 * its XAML.
 */
using Prism.Services;
using Welrito.Mobile.ViewModels;
using Welrito.Mobile.ViewModels.Subscription;
using Welrito.Mobile.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Subscription
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SubscriptionSuccessPopUpPage : PrismPopupPageBase
    {
        /// <summary>
        /// GetCurrentClassLogger names the NLog logger after this class.
        /// </summary>
        public SubscriptionSuccessPopUpPage() : base(NLog.LogManager.GetCurrentClassLogger())
        {
            InitializeComponent();
        }
    }
}

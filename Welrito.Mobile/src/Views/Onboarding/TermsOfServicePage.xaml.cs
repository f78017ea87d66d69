/*
 * Code-behind for a XAML page that gives its base page a logger and builds its compiled layout.
 */
using NLog;
using Welrito.Mobile.Views.Base;
using Welrito.Mobile.Views.Helper;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Onboarding
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TermsOfServicePage : PrismPageWithNavigationHeaderBase
    {
        /// <summary>
        /// GetCurrentClassLogger names the logger after this page class.
        /// </summary>
        public TermsOfServicePage() : base(LogManager.GetCurrentClassLogger())
        {
            // Builds the elements declared in the XAML.
            InitializeComponent();
        }
    }
}

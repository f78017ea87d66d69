/*
 * Code-behind for an onboarding page that loads its XAML layout and gives the base page a logger
 * named after this class.
 */
using NLog;
using Welrito.Mobile.Views.Base;

namespace Welrito.Mobile.Views.Onboarding
{
    public partial class FreeTrialSubscriptionPage : PrismPageBase
    {
        public FreeTrialSubscriptionPage() : 
            base(LogManager.GetCurrentClassLogger())
        {
            // Builds the controls declared in the page's XAML markup.
            InitializeComponent();
        }
    }
}

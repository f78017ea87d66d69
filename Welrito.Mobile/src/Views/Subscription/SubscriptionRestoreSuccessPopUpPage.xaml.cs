/*
 * Code-behind for a popup page that hands the base class a logger for this class, then builds its
 * XAML-defined layout.
 */
namespace Welrito.Mobile.Views.Subscription
{
    using NLog;
    using Welrito.Mobile.Views.Base;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class SubscriptionRestoreSuccessPopUpPage
        : PrismPopupPageBase
    {
        #region Constructors

        public SubscriptionRestoreSuccessPopUpPage()
            : base(LogManager.GetCurrentClassLogger())
        {
            // Builds the controls declared in the paired XAML file; they stay null until this
            // runs.
            this.InitializeComponent();
        }

        #endregion
    }
}

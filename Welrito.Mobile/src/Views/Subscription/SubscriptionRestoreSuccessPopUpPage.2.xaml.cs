/*
 * Popup page code-behind that gives its Prism popup base an NLog logger named for this class, then
 * loads its XAML.
 */
using Welrito.Mobile.ViewModels.Subscription;
using Welrito.Mobile.Views.Base;

namespace Welrito.Mobile.Views.Subscription;

public partial class SubscriptionRestoreSuccessPopUpPage : PrismPopupPageBase
{
    public SubscriptionRestoreSuccessPopUpPage() : base(NLog.LogManager.GetCurrentClassLogger())
    {
        // Builds the XAML-declared controls, so named elements are unset until this call returns.
        InitializeComponent();
    }
}

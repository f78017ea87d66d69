/*
 * Popup page code-behind whose constructor passes the base page a logger named for this class,
 * then builds its XAML layout.
 */
using NLog;
using Welrito.Mobile.Views.Base;

namespace Welrito.Mobile.Views.Subscription;

public partial class SubscriptionRestoreFailedPopUpPage : PrismPopupPageBase
{
    public SubscriptionRestoreFailedPopUpPage() : base(
        LogManager.GetCurrentClassLogger())
    {
        InitializeComponent();
    }
}

/*
 * Popup page whose constructor gives its base class an NLog logger for this class, then loads its
 * XAML layout.
 */
using NLog;
using Welrito.Mobile.Views.Base;

namespace Welrito.Mobile.Views.Subscription;

public partial class SubscriptionSuccessPopUpPage : PrismPopupPageBase
{
    public SubscriptionSuccessPopUpPage() : base(LogManager.GetCurrentClassLogger())
    {
        InitializeComponent();
    }
}

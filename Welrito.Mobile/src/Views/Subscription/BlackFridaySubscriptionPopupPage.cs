/*
 * Builds a popup page that gives its base a logger for this class and sets an offer-style
 * animation.
 */
using NLog;
using Welrito.Mobile.Views.Base;

namespace Welrito.Mobile.Views.Subscription;

public partial class BlackFridaySubscriptionPopupPage : PrismPopupPageBase
{
    /// <summary>
    /// The logger is named after this class.
    /// </summary>
    public BlackFridaySubscriptionPopupPage() : base(LogManager.GetCurrentClassLogger())
    {
        InitializeComponent();
        Animation = new OfferSubscriptionPopupPageAnimation();
    }
}

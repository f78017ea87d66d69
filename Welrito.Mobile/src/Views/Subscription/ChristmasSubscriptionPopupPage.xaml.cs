/*
 * Popup page that builds its XAML content and then sets an OfferSubscriptionPopupPageAnimation as
 * its animation.
 */
using Microsoft.Maui.Controls.Shapes;
using NLog;
using Welrito.Mobile.ViewModels.Subscription;
using Welrito.Mobile.Views.Base;

namespace Welrito.Mobile.Views.Subscription;

public partial class ChristmasSubscriptionPopupPage : PrismPopupPageBase
{
    /// <summary>
    /// Passes only a class logger to the base; unlike the offer popup, no view model is handed in.
    /// </summary>
    public ChristmasSubscriptionPopupPage() : base(LogManager.GetCurrentClassLogger())
    {
        InitializeComponent();
        Animation = new OfferSubscriptionPopupPageAnimation();
    }
}

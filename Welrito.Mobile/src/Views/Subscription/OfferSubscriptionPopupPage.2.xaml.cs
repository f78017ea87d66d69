/*
 * Popup page that takes its view model in the constructor and passes it, with a class logger, to
 * the popup base.
 */
using Microsoft.Maui.Controls.Shapes;
using NLog;
using Welrito.Mobile.Resources;
using Welrito.Mobile.ViewModels.Subscription;
using Welrito.Mobile.Views.Base;

namespace Welrito.Mobile.Views.Subscription;

public partial class OfferSubscriptionPopupPage : PrismPopupPageBase
{
    public OfferSubscriptionPopupPage(OfferSubscriptionPopupPageViewModel viewModel) 
        : base(LogManager.GetCurrentClassLogger(), viewModel)
    {
        // Builds the XAML-defined content only after the base constructor has run.
        InitializeComponent();
    }
}

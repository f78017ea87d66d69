/*
 * Code-behind that builds the page's XAML, binds it to the view model passed to its constructor,
 * and hands the page itself to the close button.
 */
using Welrito.Mobile.Views.Base;
using Welrito.Mobile.ViewModels.Subscription;
using Syncfusion.Maui.Buttons;

namespace Welrito.Mobile.Views.Subscription;


public partial class OfferNewSubscriptionPage : PrismPageBase
{
    public OfferNewSubscriptionPage(OfferNewSubscriptionPageViewModel offerNewSubscriptionPageViewModel)
	{
        InitializeComponent();

        this.BindingContext = offerNewSubscriptionPageViewModel;

        // CloseButton exists only after InitializeComponent has run, so this assignment must stay
        // below that call.
        CloseButton.CommandParameter = this;
    }
}

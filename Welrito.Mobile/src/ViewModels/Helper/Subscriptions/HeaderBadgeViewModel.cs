/*
 * Fills the subscription header badge state from two sources: a special offer and a friend-pass
 * purchase. Each result is recorded in the subscriptions state manager, and a dialog opens in the
 * given region when that result applies.
 */
using NLog;
using Prism.Events;
using Prism.Navigation.Regions;
using Welrito.Mobile.BaseServices;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Interfaces.View.Subscriptions;
using Welrito.Mobile.Model.DashboardPage.MainPage.Subscriptions;
using Welrito.Mobile.Model.TabbedPage.Subscriptions;
using Welrito.Mobile.ViewModels._Helper.SubscriptionsStateFetcher;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Events;
using System.Reactive.Linq;
using Welrito.Mobile.ConfigAndUser;
using Welrito.Mobile.UiProviders;

namespace Welrito.Mobile.ViewModels.Helper.Subscriptions;

public partial class HeaderBadgeViewModel : PrismViewModelBase
{
    private readonly ISpecialOfferFetcher _specialOfferFetcher;
    private readonly IRegionManager _regionManager;
    private readonly ISubscriptionsStateManager _subscriptionsStateManager;

    private async Task SetStateSpecialOffer(string regionName, string title)
    {
        var specialOffer = await _specialOfferFetcher.FetchSpecialOfferAsync();

        // Offer values are copied and the dialog opened only for a positive discount. A null
        // offer, or a discount of 0, skips both.
        if (specialOffer != null && specialOffer.DiscountPercentage > 0)
        {
            DiscountPercentage = specialOffer.DiscountPercentage;
            RelativeSavedAmount = specialOffer.RelativeSavedAmount;
            AbsoluteSavedAmount = specialOffer.AbsoluteSavedAmount;
            CurrencyCode = specialOffer.CurrencyCode;

            if (IsXUnitTest)
                System.Diagnostics.Debug.WriteLine($"[{CurrentDebugClassName}] DiscountPercentage {DiscountPercentage} RelativeSavedAmount {RelativeSavedAmount} AbsoluteSavedAmount {AbsoluteSavedAmount} CurrencyCode {CurrencyCode}");
        
            OpenDialog(title, regionName, true);
        }

        // Runs whether or not the dialog opened. An offer with a discount of 0 still records true;
        // only a null offer records false.
        await _subscriptionsStateManager.SetStateAsync(specialOffer != null,
            SubscriptionStateEnum.IsCalculated, false);
    }

    private async Task SetStateFriendsReferral(string regionName, string title)
    {
        var enabled = await IoC.ProductManagerService.IsPurchasedViaFriendPassAsync();
        // The referral state is stored before the dialog check, so it is also set to false when no
        // friend pass was used.
        await _subscriptionsStateManager.SetStateAsync(enabled, SubscriptionStateEnum.IsReferred);

        if (enabled)
        {
            OpenDialog(title, regionName);
        }
    }
}

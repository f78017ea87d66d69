/*
 * Declares premium and active-subscription checks, a purchase notification and preloading, with
 * ClearAsync inherited from IClearable.
 */
using System.Threading.Tasks;
using Welrito.Mobile.Interfaces.UI;

namespace Welrito.Mobile.ViewModels._Helper.SubscriptionsStateFetcher
{
    public interface ISubscriptionsStateManager : IClearable
    {
        Task<bool> IsUserPremiumAsync(IHasUiHandlers hasUiHandlers);

        Task<bool> HasActiveSubscriptionAsync(IHasUiHandlers hasUiHandlers);

        /// <summary>
        /// success defaults to true, so callers pass it only to report a failed purchase.
        /// </summary>
        Task NotifyPurchaseDoneAsync(bool success = true);

        Task PreloadAsync();
    }
}

/*
 * Declares lookup of the active special offer product model and a void Preload, along with the
 * initialize contracts it inherits.
 */
using System.Threading.Tasks;
using Welrito.Mobile.Interfaces.InitializeRequiredServices;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.Model.TabbedPage.Subscriptions;

namespace Welrito.Mobile.ViewModels._Helper.SubscriptionsStateFetcher
{
    public interface ISpecialOfferFetcher : IHasInitialize, IEnsureInitialized
    {
        /// <summary>
        /// The monthly price is an optional nullable long that defaults to null, so callers may
        /// omit it.
        /// </summary>
        Task<SpecialOfferProductModel> GetActiveOfferSubscriptionProductModelAsync(IHasUiHandlers handlers,
                                                                                   long? monthlySubscriptionMicrosPrice = null);

        void Preload();
    }
}

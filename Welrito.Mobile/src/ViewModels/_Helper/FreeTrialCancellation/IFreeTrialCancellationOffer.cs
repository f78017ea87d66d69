/*
 * Declares two roles around a free trial cancellation offer: a view model that reacts when the
 * check is triggered, and a manager that checks and shows the offer.
 */
using System.Threading.Tasks;
using Welrito.Mobile.ViewModels.Base;
using Xamarin.Forms;

namespace Welrito.Mobile.ViewModels._Helper.FreeTrialCancellation
{
    public interface IFreeTrialCancellationOfferAware
    {
        Task OnFreeTrialCancellationCheckTriggeredAsync();
    }

    public interface IFreeTrialCancellationOfferManager
    {
        /// <summary>
        /// Synchronous variant that takes a Xamarin.Forms page, where the async variant below takes
        /// a view model.
        /// </summary>
        void CheckFreeTrialCancellationAndShowPopup(Page mainPage);

        Task CheckAndShowFreeTrialCancellationOfferAsync(PrismViewModelBase viewModel);
    }
}

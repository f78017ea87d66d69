/*
 * Supplies a bar diagram page with a fixed week of playtime values and passes free-trial
 * cancellation checks to a shared manager. The values are built once in the constructor and cover
 * the edge cases of an empty bar, a one-unit bar and a full-height bar.
 */
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Model.UserStats;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels._Helper.FreeTrialCancellation;
using Prism.Navigation;
using Prism.Services;
using System.Threading.Tasks;
using Welrito.Mobile.Resources;

namespace Welrito.Mobile.ViewModels.Reference
{
    public class ReferencePlaytimeDiagramPageViewModel : PrismViewModelBase, IFreeTrialCancellationOfferAware
    {
        /// <summary>
        /// Receives this view model whenever the cancellation check is triggered.
        /// </summary>
        private readonly IFreeTrialCancellationOfferManager _freeTrialCancellationOfferManager;

        public PlaytimeBarModel Data { get; }
        public int MaxValue { get; }

        public ReferencePlaytimeDiagramPageViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IAuthManager authManager,
            IMobileStorageFactory mobileStorageFactory,
            IMainThreadService mainThreadService,
            IFreeTrialCancellationOfferManager freeTrialCancellationOfferManager,
            IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory, mainThreadService, NLog.LogManager.GetCurrentClassLogger(), environmentProvider)
        {
            _freeTrialCancellationOfferManager = freeTrialCancellationOfferManager;

            // Serves as the diagram's upper bound and as the base for two of the entries.
            MaxValue = 135;

            // Integer division sets THU to 135 / 2 = 67 and SUN to 135 / 4 = 33. MON is 0, TUE is
            // 1 and WED equals MaxValue, so the values span 0 through 135.
            Data = new PlaytimeBarModel(
                MaxValue,
                new PlaytimeBarEntry("MON", 0, ColorLoader.ColorSlateGray.FormsColor),
                new PlaytimeBarEntry("TUE", 1, ColorLoader.ColorPurple.FormsColor),
                new PlaytimeBarEntry("WED", MaxValue, ColorLoader.ColorSlateGray.FormsColor),
                new PlaytimeBarEntry("THU", MaxValue / 2, ColorLoader.ColorPurple.FormsColor),
                new PlaytimeBarEntry("FRI", 102, ColorLoader.ColorSlateGray.FormsColor),
                new PlaytimeBarEntry("SAT", 34, ColorLoader.ColorPurple.FormsColor),
                new PlaytimeBarEntry("SUN", MaxValue / 4, ColorLoader.ColorPaleViolet.FormsColor));
        }


        #region FreeTrialCancellationOfferAware

        public Task OnFreeTrialCancellationCheckTriggeredAsync()
        {
            // Passes itself so the manager can act on this page.
            return _freeTrialCancellationOfferManager.CheckAndShowFreeTrialCancellationOfferAsync(this);
        }

        #endregion
    }
}

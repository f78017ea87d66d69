using NLog;
using System.Threading.Tasks;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;

namespace Welrito.Mobile.ViewModels.Base
{
    /// <summary>
    /// Base of the page view models that a page coming back to them can send on: when the
    /// parameters name a page under "NextPageParamKey", that page is opened (with the parameters
    /// under "NextPageNavParamKey"). Subclasses handle navigation in SafeOnNavigatedTo/From.
    /// </summary>
    public abstract class PrismNextPageAwareViewModelBase : PrismViewModelBase, INavigatedAware
    {
        public const string NextPageParamKey = "NextPageParamKey";
        public const string NextPageNavParamKey = "NextPageNavParamKey";

        protected PrismNextPageAwareViewModelBase(INavigationService navigationService, IPageDialogService pageDialogService, IDeviceService deviceService,
                                                  IBehaviorTracker behaviorTracker, IAuthManager authManager, IMobileStorageFactory mobileStorageFactory,
                                                  IMainThreadService mainThreadService, Logger logger, IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory, mainThreadService, logger, environmentProvider)
        {
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            SafeOnNavigatedFrom(parameters);
        }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            SafeOnNavigatedTo(parameters);
            await OpenNextPageAsync(this, parameters).ConfigureAwait(false);
        }

        /// <summary>Opens the page the parameters name under NextPageParamKey, if any.</summary>
        internal static async Task OpenNextPageAsync(PrismViewModelBase viewModel, INavigationParameters parameters)
        {
            if (parameters != null && parameters.TryGetValue(NextPageParamKey, out string nextPage) && !string.IsNullOrWhiteSpace(nextPage))
            {
                parameters.TryGetValue(NextPageNavParamKey, out INavigationParameters nextPageNavParams);
                await viewModel.NavigateAsync(nextPage, nextPageNavParams).ConfigureAwait(false);
            }
        }

        protected virtual void SafeOnNavigatedFrom(INavigationParameters parameters)
        {
        }

        protected virtual void SafeOnNavigatedTo(INavigationParameters parameters)
        {
        }
    }
}

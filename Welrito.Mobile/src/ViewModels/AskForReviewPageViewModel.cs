/*
 * Backs a page that asks the user for an app store review. When the page is navigated to, it
 * starts fetching the user's app store instance. The rate command later awaits that same task and
 * opens the instance's review URL in the external browser. The decline command and the default
 * back navigation both go back with a flag parameter set to true.
 */
using Prism.Navigation;
using Prism.Services;
using Welrito.Mobile.Auth;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.ViewModels.Resources.Localization;
using Welrito.Mobile.WebRequestManagement.Api;

using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Windows.Input;
using Welrito.Mobile.MobileStorage;
using Xamarin.Essentials;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.RestClient.Proxy;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Common;

using static Welrito.Mobile.WebRequestManagement.Api.WebRequestHandlerExtensions;

namespace Welrito.Mobile.ViewModels
{
    public class AskForReviewPageViewModel : PrismViewModelBase, INavigatedAware
    {
        private readonly IWebRequestManager _webRequestManager;

        private ICommand _rateUsCommand, _dontRateUsCommand;

        /// <summary>
        /// Started in OnNavigatedTo so the request runs while the page is shown; it stays null
        /// until then, in which case RateUsCommand finds no URL.
        /// </summary>
        private Task<string> _getReviewUrlTask = null;

        /// <summary>
        /// The command is created on first access and kept in the field, so every binding gets the
        /// same instance.
        /// </summary>
        public ICommand RateUsCommand => _rateUsCommand =
            _rateUsCommand ?? new BusinessAwareDelegateCommand(this, GetCommandName(nameof(RateUsCommand)), async () =>
            {
                string url = string.Empty;

                if (_getReviewUrlTask is not null)
                {
                    // Awaiting the stored task reuses the fetch that is already running or
                    // finished instead of issuing a new request.
                    url = await _getReviewUrlTask;
                }

                // An empty URL covers a missing task, a null instance and a null ReviewUrl; in
                // each of these cases the browser is not opened and an error is logged instead.
                if (!string.IsNullOrWhiteSpace(url))
                {
                    await Browser.OpenAsync(url, BrowserLaunchMode.External);
                }
                else
                {
                    Logger.Error(new MessageOnlyException("Asking for review failed, cause appstore url could not be created"),
                                 "Asking for review failed, cause appstore url could not be created");
                }
            });

        public ICommand DontRateUsCommand => _dontRateUsCommand =
            _dontRateUsCommand ?? new BusinessAwareDelegateCommand(this, GetCommandName(nameof(DontRateUsCommand)), DefaultGoBackAsync);

        public AskForReviewPageViewModel(
            INavigationService navigationService, 
            IPageDialogService pageDialogService, 
            IDeviceService deviceService, 
            IBehaviorTracker behaviorTracker,
            IAuthManager authManager,
            IWebRequestManager webRequestManager,
            IMobileStorageFactory mobileStorageFactory)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory)
        {
            _webRequestManager = webRequestManager;
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            // Each navigation to the page replaces the task, so a later tap uses the most recent
            // fetch.
            _getReviewUrlTask = GetReviewUrlAsync();
        }

        protected override Task DefaultGoBackAsync() =>
            GoBackAsync(new NavigationParameters { { "NavigateBackNavigationParamKey", true } });

        private async Task<string> GetReviewUrlAsync()
        {
            AppStoreInstance currentAppstoreInstance = await _webRequestManager
                .FetchCached(this, (IWelritoAppRestClient client, System.Threading.CancellationToken cancellationToken) =>
                    client.GetMyAppStoreInstanceWithHttpMessagesAsync(cancellationToken: cancellationToken),
                    nameof(AskForReviewPageViewModel), nameof(GetReviewUrlAsync))
                .WithDefaultFailureHandlers(this, nameof(AppResources.ApplicationAnUnexpectedErrorOccuredMessage), "Something went wrong getting public appstore instances")
                .RemoveDefaultBusyHandling()
                .FetchAndGetAsync();

            // A null instance or a null ReviewUrl becomes an empty string, which is the value
            // RateUsCommand treats as failure.
            return currentAppstoreInstance?.ReviewUrl ?? String.Empty;
        }
    }
}

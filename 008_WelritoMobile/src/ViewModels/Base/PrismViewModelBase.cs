using System.Runtime.CompilerServices;
using System.Windows.Input;
using NLog;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Xamarin.Essentials;

namespace Welrito.Mobile.ViewModels.Base
{
    /// <summary>
    /// Base of the page view models: services, busy state, request cancellation, navigation,
    /// alerts and error handling on the main thread, and event tracking.
    /// </summary>
    public abstract class PrismViewModelBase : BindableBase, IHasUiHandlers, IDestructible
    {
        protected readonly INavigationService NavigationService;
        protected readonly IPageDialogService PageDialogService;
        protected readonly IDeviceService DeviceService;
        protected readonly IAuthManager AuthManager;
        protected readonly IMobileStorageFactory MobileStorageFactory;
        protected readonly IMainThreadService MainThreadService;
        protected readonly Logger Logger;
        protected readonly IEnvironmentProvider EnvironmentProvider;

        private CancellationTokenSource _requestsCancellationSource = new CancellationTokenSource();
        private CancellationTokenSource _uncachedRequestsCancellationSource = new CancellationTokenSource();
        private string _title;
        private bool _isBusy;
        private ICommand _hardwareBackButtonPressedCommand;

        protected PrismViewModelBase(INavigationService navigationService, IPageDialogService pageDialogService, IDeviceService deviceService,
                                     IBehaviorTracker behaviorTracker, IAuthManager authManager, IMobileStorageFactory mobileStorageFactory,
                                     IMainThreadService mainThreadService, Logger logger, IEnvironmentProvider environmentProvider)
        {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DeviceService = deviceService;
            BehaviorTracker = behaviorTracker;
            AuthManager = authManager;
            MobileStorageFactory = mobileStorageFactory;
            MainThreadService = mainThreadService;
            Logger = logger;
            EnvironmentProvider = environmentProvider;
        }

        public IBehaviorTracker BehaviorTracker { get; }

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        public CancellationToken RequestsCancellationToken => _requestsCancellationSource.Token;

        public CancellationToken UncachedRequestsCancellationToken => _uncachedRequestsCancellationSource.Token;

        /// <summary>
        /// The hardware back button runs DefaultGoBackAsync.
        /// </summary>
        public ICommand HardwareBackButtonPressedCommand => _hardwareBackButtonPressedCommand ??= new DelegateCommand(() => DefaultGoBackAsync());

        /// <summary>
        /// Names a command for tracking, e.g. "InitialPageViewModel.LoginCommand".
        /// </summary>
        protected string GetCommandName(string commandName) => $"{GetType().Name}.{commandName}";

        public async Task NavigateAsync(string path, INavigationParameters parameters = null)
        {
            var result = await MainThreadService.InvokeOnMainThreadAsync(() => NavigationService.NavigateAsync(path, parameters ?? new NavigationParameters())).ConfigureAwait(false);
            if (result?.Exception != null)
            {
                Logger.Error(result.Exception, "navigation to {0} failed", path);
            }
        }

        protected virtual Task DefaultGoBackAsync()
        {
            return MainThreadService.InvokeOnMainThreadAsync(() => NavigationService.GoBackAsync());
        }

        /// <summary>
        /// Cancels the requests started so far; later requests get fresh tokens.
        /// </summary>
        protected void CancelPendingRequests()
        {
            var requests = Interlocked.Exchange(ref _requestsCancellationSource, new CancellationTokenSource());
            var uncachedRequests = Interlocked.Exchange(ref _uncachedRequestsCancellationSource, new CancellationTokenSource());
            requests.QuietCancelAndDispose();
            uncachedRequests.QuietCancelAndDispose();
        }

        public void HandleError(string messageForUi, string messageForDev, Exception ex, Action callback = null)
        {
            Logger.Error(ex, messageForDev);
            ShowErrorAsync(messageForUi, callback);
        }

        public void HandleError(string messageForUi, string messageForDev, Action callback = null)
        {
            Logger.Error(messageForDev);
            ShowErrorAsync(messageForUi, callback);
        }

        public async Task LogoutAsync(CancellationToken cancellationToken = default)
        {
            await AuthManager.LogoutAsync(cancellationToken).ConfigureAwait(false);
            await NavigateAsync("/NavigationPage/InitialPage").ConfigureAwait(false);
        }

        public Task DisplayAlertAsync(string title, string message, string cancelButtonText)
        {
            return MainThreadService.InvokeOnMainThreadAsync(() => PageDialogService.DisplayAlertAsync(title, message, cancelButtonText));
        }

        public Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton)
        {
            return MainThreadService.InvokeOnMainThreadAsync(() => PageDialogService.DisplayAlertAsync(title, message, acceptButton, cancelButton));
        }

        public Task OpenInBrowserAsync(string uri)
        {
            return MainThreadService.InvokeOnMainThreadAsync(() => Browser.OpenAsync(uri, BrowserLaunchMode.SystemPreferred));
        }

        protected void Track(IDictionary<string, object> eventProperties, [CallerMemberName] string eventName = "")
        {
            BehaviorTracker.LogEvent(GetType().Name, eventName, eventProperties);
        }

        public async void Destroy()
        {
            CancelPendingRequests();
            try
            {
                await SafeDestroyAsync().ConfigureAwait(false);
            }
            catch (Exception e)
            {
                Logger.Error(e, "destroying {0} failed", GetType().Name);
            }
        }

        protected virtual Task SafeDestroyAsync()
        {
            return Task.CompletedTask;
        }

        private async void ShowErrorAsync(string messageForUi, Action callback)
        {
            try
            {
                await DisplayAlertAsync(null, messageForUi, ResxHelper.Localize("ApplicationDialogConfirmMessage")).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                Logger.Error(e, "showing the error message failed");
            }

            callback?.Invoke();
        }
    }
}

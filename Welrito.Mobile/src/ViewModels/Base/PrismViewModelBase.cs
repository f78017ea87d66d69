/*
 * Shared base for page view models. It holds the injected services and exposes a bindable title
 * and busy state. Navigation, alerts and browser launches go through MainThreadService so they run
 * on the UI thread. Two cancellation sources supply request tokens; CancelPendingRequests swaps
 * both for fresh ones, and Destroy calls it before the subclass hook SafeDestroyAsync. The
 * HandleError overloads log first, then start a localized alert without awaiting it and run an
 * optional callback afterwards. Track logs events under the concrete class name, with the calling
 * member's name as the event.
 */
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
    public abstract class PrismViewModelBase : BindableBase, IHasUiHandlers, Welrito.Mobile.Interfaces.IIsBusinessAware, IDestructible
    {
        protected readonly INavigationService NavigationService;
        protected readonly IPageDialogService PageDialogService;
        protected readonly IDeviceService DeviceService;
        protected readonly IAuthManager AuthManager;
        protected readonly IMobileStorageFactory MobileStorageFactory;
        /// <summary>
        /// Navigation, alerts and browser launches are routed through this service, so they can be
        /// started from code that is not on the UI thread.
        /// </summary>
        protected readonly IMainThreadService MainThreadService;
        protected readonly Logger Logger;
        protected readonly IEnvironmentProvider EnvironmentProvider;

        /// <summary>
        /// Source of the ordinary request tokens. CancelPendingRequests replaces it rather than
        /// resetting it, so holders of an old token see it canceled while later reads get a live
        /// token.
        /// </summary>
        private CancellationTokenSource _requestsCancellationSource = new CancellationTokenSource();
        /// <summary>
        /// A second, independent source for uncached requests. In this class it is only ever
        /// replaced together with the first one.
        /// </summary>
        private CancellationTokenSource _uncachedRequestsCancellationSource = new CancellationTokenSource();
        private string _title;
        private bool _isBusy;
        private bool _showBusyIndicator;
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

        /// <summary>
        /// Convenience constructor that unpacks a BaseServicesProvider into the main constructor;
        /// the logger is passed separately.
        /// </summary>
        protected PrismViewModelBase(Welrito.Mobile.BaseServices.BaseServicesProvider baseServicesProvider, Logger logger)
            : this(baseServicesProvider.NavigationService, baseServicesProvider.PageDialogService, baseServicesProvider.DeviceService,
                baseServicesProvider.BehaviorTracker, baseServicesProvider.AuthManager, baseServicesProvider.MobileStorageFactory,
                baseServicesProvider.MainThreadService, logger, baseServicesProvider.EnvironmentProvider)
        {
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

        /// <summary>
        /// True while a busy phase started with the activity indicator runs.
        /// </summary>
        public bool ShowBusyIndicator
        {
            get => _showBusyIndicator;
            private set => SetProperty(ref _showBusyIndicator, value);
        }

        /// <summary>
        /// IsBusy becomes true either way. With showActivityIndicator false, the phase is busy but
        /// ShowBusyIndicator stays false.
        /// </summary>
        public void NotifyBusyStart(bool showActivityIndicator = true)
        {
            IsBusy = true;
            ShowBusyIndicator = showActivityIndicator;
        }

        /// <summary>
        /// Clears both flags however the phase started. Starts do not nest: two NotifyBusyStart
        /// calls are ended by a single NotifyBusyEnd.
        /// </summary>
        public void NotifyBusyEnd()
        {
            IsBusy = false;
            ShowBusyIndicator = false;
        }

        /// <summary>
        /// Read from the current source on each access. A token taken before CancelPendingRequests
        /// belongs to the old source; one taken after belongs to the new source.
        /// </summary>
        public CancellationToken RequestsCancellationToken => _requestsCancellationSource.Token;

        public CancellationToken UncachedRequestsCancellationToken => _uncachedRequestsCancellationSource.Token;

        /// <summary>
        /// The hardware back button runs DefaultGoBackAsync.
        /// </summary>
        public ICommand HardwareBackButtonPressedCommand => _hardwareBackButtonPressedCommand ??= new DelegateCommand(() => DefaultGoBackAsync());

        /// <summary>
        /// Created on first read and reused afterwards. The lambda starts DefaultGoBackAsync
        /// without awaiting its task.
        /// </summary>
        private ICommand _goBackCommand;
        /// <summary>
        /// The back arrow of the page headers; goes back as the hardware back button does.
        /// </summary>
        public ICommand GoBackCommand => _goBackCommand ??= new DelegateCommand(() => DefaultGoBackAsync());

        /// <summary>
        /// Names a command for tracking, e.g. "LoginCommand": the tracker takes event types of
        /// letters, digits and '_' only, at most 40 long.
        /// </summary>
        protected string GetCommandName([CallerMemberName] string commandName = "") => commandName;

        /// <summary>
        /// Runs Prism navigation on the main thread, turning null parameters into an empty
        /// NavigationParameters. A failed navigation is logged, not thrown, so code after the await
        /// continues either way.
        /// </summary>
        public async Task NavigateAsync(string path, INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
        {
            var result = await MainThreadService.InvokeOnMainThreadAsync(() => NavigationService.NavigateAsync(path, parameters ?? new NavigationParameters(), useModalNavigation, animated)).ConfigureAwait(false);
            if (result?.Exception != null)
            {
                Logger.Error(result.Exception, "navigation to {0} failed", path);
            }
        }

        /// <summary>
        /// Virtual so subclasses can change plain going back. It delegates to the overload below
        /// with null, which becomes empty parameters.
        /// </summary>
        public virtual Task GoBackAsync()
        {
            return GoBackAsync(null);
        }

        /// <summary>
        /// Goes back one page (or closes the modal or popup on top); the parameters reach the page
        /// that shows again.
        /// </summary>
        public async Task GoBackAsync(INavigationParameters parameters, bool? useModalNavigation = null)
        {
            var result = await MainThreadService.InvokeOnMainThreadAsync(() => NavigationService.GoBackAsync(parameters ?? new NavigationParameters(), useModalNavigation)).ConfigureAwait(false);
            if (result?.Exception != null)
            {
                // Going back has no target path, so the log names the concrete view model instead.
                Logger.Error(result.Exception, "going back from {0} failed", GetType().Name);
            }
        }

        /// <summary>
        /// Goes back with Prism's defaults and returns the task without checking the navigation
        /// result, so a failure is not logged here, unlike in GoBackAsync. Both back commands call
        /// this method.
        /// </summary>
        protected virtual Task DefaultGoBackAsync()
        {
            return MainThreadService.InvokeOnMainThreadAsync(() => NavigationService.GoBackAsync());
        }

        /// <summary>
        /// Cancels the requests started so far; later requests get fresh tokens.
        /// </summary>
        protected void CancelPendingRequests()
        {
            // Each field is swapped atomically for a fresh source before any cancelling happens. A
            // concurrent reader therefore gets either the old token, which is then canceled, or a
            // new live one; the field is never left holding a canceled or disposed source.
            var requests = Interlocked.Exchange(ref _requestsCancellationSource, new CancellationTokenSource());
            var uncachedRequests = Interlocked.Exchange(ref _uncachedRequestsCancellationSource, new CancellationTokenSource());
            // The old sources are cancelled only after both swaps, and are then handed to
            // QuietCancelAndDispose.
            requests.QuietCancelAndDispose();
            uncachedRequests.QuietCancelAndDispose();
        }

        /// <summary>
        /// Fixes cancelButtonVisible to false. The callback then runs after the alert closes, and
        /// also when showing the alert throws.
        /// </summary>
        public void HandleError(string userMessage, string handlerMessage, Exception ex, Action callback = null)
        {
            HandleError(userMessage, handlerMessage, ex, callback, false);
        }

        /// <summary>
        /// Logs and shows the error; with cancelButtonVisible the alert also offers cancel, and the
        /// callback runs only when the user confirms.
        /// </summary>
        public virtual void HandleError(string messageForUi, string messageForDev, Exception ex, Action callback, bool cancelButtonVisible = false)
        {
            // Logging happens synchronously. The alert is started without awaiting, so this method
            // returns before the user answers, and the callback runs later.
            Logger.Error(ex, messageForDev);
            ShowErrorAsync(messageForUi, callback, cancelButtonVisible);
        }

        /// <summary>
        /// Variant without an exception: the same flow, but only the developer message is logged.
        /// </summary>
        public void HandleError(string messageForUi, string messageForDev, Action callback = null)
        {
            HandleError(messageForUi, messageForDev, callback, false);
        }

        /// <summary>
        /// With cancelButtonVisible the alert also offers cancel, and the callback (e.g. a retry)
        /// runs only when the user confirms.
        /// </summary>
        public void HandleError(string messageForUi, string messageForDev, Action callback, bool cancelButtonVisible)
        {
            Logger.Error(messageForDev);
            ShowErrorAsync(messageForUi, callback, cancelButtonVisible);
        }

        /// <summary>
        /// Shows an error message with a confirm button, on the main thread.
        /// </summary>
        protected void ShowErrorDialog(string messageForUi)
        {
            // Shows no cancel button and runs no callback; it returns as soon as the alert has
            // been started.
            ShowErrorAsync(messageForUi, null);
        }

        /// <summary>
        /// Logs out first, then navigates with an absolute path that replaces the navigation stack.
        /// If LogoutAsync throws, no navigation happens.
        /// </summary>
        public async Task LogoutAsync(CancellationToken cancellationToken = default)
        {
            await AuthManager.LogoutAsync(cancellationToken).ConfigureAwait(false);
            await NavigateAsync("/NavigationPage/InitialPage").ConfigureAwait(false);
        }

        public Task DisplayAlertAsync(string title, string message, string cancelButtonText)
        {
            // Marshals to the main thread and returns the dialog task, so awaiting it waits until
            // the alert is dismissed.
            return MainThreadService.InvokeOnMainThreadAsync(() => PageDialogService.DisplayAlertAsync(title, message, cancelButtonText));
        }

        public Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton)
        {
            // Returns true when the accept button is chosen and false for cancel.
            return MainThreadService.InvokeOnMainThreadAsync(() => PageDialogService.DisplayAlertAsync(title, message, acceptButton, cancelButton));
        }

        public Task OpenInBrowserAsync(string uri)
        {
            // SystemPreferred opens the URI in an in-app browser view where the platform offers
            // one, and otherwise in the system browser.
            return MainThreadService.InvokeOnMainThreadAsync(() => Browser.OpenAsync(uri, BrowserLaunchMode.SystemPreferred));
        }

        protected void Track([CallerMemberName] string eventName = "")
        {
            // Logs the concrete class name together with the caller's member name. For example,
            // Track() inside a method OnSave of SettingsViewModel logs ("SettingsViewModel",
            // "OnSave").
            BehaviorTracker.LogEvent(GetType().Name, eventName);
        }

        protected void Track(IDictionary<string, object> eventProperties, [CallerMemberName] string eventName = "")
        {
            // Logs the same name pair plus the properties. The properties come first because
            // eventName must be the last, defaulted parameter.
            BehaviorTracker.LogEvent(GetType().Name, eventName, eventProperties);
        }

        /// <summary>
        /// Pending requests are canceled before the subclass hook runs, so SafeDestroyAsync sees
        /// fresh tokens and old work already canceled. Being async void, the method returns to its
        /// caller at the first await, and exceptions from the hook are logged here instead of
        /// escaping.
        /// </summary>
        public virtual async void Destroy()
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

        /// <summary>
        /// Cleanup hook for subclasses; the base class has nothing to clean up.
        /// </summary>
        protected virtual Task SafeDestroyAsync()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// confirmed starts as true. The callback is skipped only when the user picks cancel in the
        /// two-button alert; it still runs with one button or when showing the alert throws.
        /// </summary>
        private async void ShowErrorAsync(string messageForUi, Action callback, bool cancelButtonVisible = false)
        {
            var confirmed = true;
            try
            {
                if (cancelButtonVisible)
                {
                    confirmed = await DisplayAlertAsync(null, messageForUi, ResxHelper.Localize("ApplicationDialogConfirmMessage"), ResxHelper.Localize("ApplicationDialogCancelMessage")).ConfigureAwait(false);
                }
                else
                {
                    await DisplayAlertAsync(null, messageForUi, ResxHelper.Localize("ApplicationDialogConfirmMessage")).ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                Logger.Error(e, "showing the error message failed");
            }

            if (confirmed)
            {
                callback?.Invoke();
            }
        }
    }
}

/*
 * Backs a popup that asks for microphone access when the user continues and then closes itself. It
 * passes the outcome back through navigation parameters under
 * MicrophonePermissionWasGrantedNavParam. The page that opened the popup reads that boolean in its
 * navigation callback.
 */
using System.Windows.Input;
using NLog;
using Prism.Navigation;
using Prism.Plugin.Popups;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Common;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Welrito.Mobile.Helper.Permission.MicrophonePermissionManager
{
    public class MicrophonePermissionPopUpPageViewModel : PrismPopupViewModelBase
    {
        /// <summary>
        /// Public so that the page receiving the go-back parameters can read the result with the
        /// same key.
        /// </summary>
        public const string MicrophonePermissionWasGrantedNavParam = nameof(MicrophonePermissionWasGrantedNavParam);

        private readonly IMicrophonePermissionManager _microphonePermissionManager;

        public MicrophonePermissionPopUpPageViewModel(INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IAuthManager authManager,
            IMicrophonePermissionManager microphonePermissionManager,
            IMobileStorageFactory mobileStorageFactory,
            IMainThreadService mainThreadService,
            IEnvironmentProvider environmentProvider) : base(navigationService,
            pageDialogService,
            deviceService,
            behaviorTracker,
            authManager,
            mobileStorageFactory,
            mainThreadService,
            LogManager.GetCurrentClassLogger(),
            environmentProvider)
        {
            _microphonePermissionManager = microphonePermissionManager;
        }

        private ICommand _continueCommand;
        /// <summary>
        /// The command is created on first access and reused afterwards. The permission manager
        /// decides whether a system prompt is needed, and whatever it returns, granted or not, is
        /// sent back before the popup closes.
        /// </summary>
        public ICommand ContinueCommand => _continueCommand ?? (_continueCommand = new BusinessAwareDelegateCommand(this,
            GetCommandName(nameof(ContinueCommand)),
            async () =>
            {
                var microphonePermissionWasGranted = await _microphonePermissionManager.CheckAndRequestPermissionIfRequiredAsync()
                    .ConfigureAwait(false);

                var navigationParameters = new NavigationParameters
                {
                    {MicrophonePermissionWasGrantedNavParam, microphonePermissionWasGranted}
                };
                await GoBackAsync(navigationParameters).ConfigureAwait(false);
            }));
    }
}

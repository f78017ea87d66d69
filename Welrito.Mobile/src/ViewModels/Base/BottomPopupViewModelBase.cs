using System.Windows.Input;
using NLog;
using Prism.Commands;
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
    /// Base of the bottom sheet view models: the sheet's close button and its background tap
    /// (BlankBottomPopupPageBase / BottomPopupPageBase) go back.
    /// </summary>
    public abstract class BottomPopupViewModelBase : PrismPopupViewModelBase
    {
        private ICommand _goBackCommand;

        protected BottomPopupViewModelBase(INavigationService navigationService, IPageDialogService pageDialogService, IDeviceService deviceService,
                                           IBehaviorTracker behaviorTracker, IAuthManager authManager, IMobileStorageFactory mobileStorageFactory,
                                           IMainThreadService mainThreadService, Logger logger, IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory, mainThreadService, logger, environmentProvider)
        {
        }

        public ICommand GoBackCommand => _goBackCommand ??= new DelegateCommand(() => DefaultGoBackAsync());

        /// <summary>
        /// Closes the sheet, then opens the page from the page under it, so that going back from
        /// that page leads to where the sheet was opened and not to the sheet.
        /// </summary>
        protected async Task NavigateWithBackAwareAsync(string path, INavigationParameters parameters = null)
        {
            await DefaultGoBackAsync().ConfigureAwait(false);
            await NavigateAsync(path, parameters).ConfigureAwait(false);
        }
    }
}

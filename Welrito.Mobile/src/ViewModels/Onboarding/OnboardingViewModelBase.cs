/*
 * Base for onboarding pages that offer a single continue action. ContinueCommand is created on
 * first access and wraps the subclass's ContinueAsync in a BusinessAwareDelegateCommand named
 * after the command.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using NLog;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;

namespace Welrito.Mobile.ViewModels.Onboarding
{
    public abstract class OnboardingViewModelBase : PrismViewModelBase
    {
        protected OnboardingViewModelBase(INavigationService navigationService, IPageDialogService pageDialogService, IDeviceService deviceService, IBehaviorTracker behaviorTracker, IAuthManager authManager, IMobileStorageFactory mobileStorageFactory, IMainThreadService mainThreadService, Logger logger, IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory, mainThreadService, logger, environmentProvider)
        {
        }

        /// <summary>
        /// Cached so that every binding to ContinueCommand gets the same command instance.
        /// </summary>
        private ICommand _continueCommand;

        /// <summary>
        /// Gets the command to continue.
        /// </summary>
        public virtual ICommand ContinueCommand => _continueCommand ??= new BusinessAwareDelegateCommand(this, GetCommandName(nameof(ContinueCommand)), ContinueAsync);

        /// <summary>
        /// Perform continuation.
        /// </summary>
        /// <returns>A task.</returns>
        protected abstract Task ContinueAsync();
    }
}

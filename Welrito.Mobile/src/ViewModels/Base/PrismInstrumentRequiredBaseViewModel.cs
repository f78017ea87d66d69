/*
 * Makes sure instrument-dependent view models have the current instrument before their own setup
 * runs. InitializeAsync first reads the cached instrument into the bindable CurrentInstrument,
 * then awaits the subclass hook InternalInitializeAsync. A cancellation from the hook is
 * swallowed; any other exception becomes a logged error and a localized alert through HandleError.
 * Because the setter is private and assigned first, subclass code in the hook can rely on
 * CurrentInstrument already being set.
 */
using NLog;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Model;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;

namespace Welrito.Mobile.ViewModels.Base
{
    /// <summary>
    /// Base of the view models that work on the user's chosen instrument: on initialization it
    /// takes the current instrument, then runs InternalInitializeAsync.
    /// </summary>
    public abstract class PrismInstrumentRequiredBaseViewModel : PrismViewModelBase, IInitializeAsync
    {
        protected readonly ICurrentInstrumentHelper CurrentInstrumentHelper;
        private InstrumentModel _currentInstrument;

        protected PrismInstrumentRequiredBaseViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDeviceService deviceService,
                                                       IBehaviorTracker behaviorTracker, IAuthManager authManager, ICurrentInstrumentHelper currentInstrumentHelper,
                                                       IMobileStorageFactory mobileStorageFactory, IMainThreadService mainThreadService, Logger logger,
                                                       IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory, mainThreadService, logger, environmentProvider)
        {
            CurrentInstrumentHelper = currentInstrumentHelper;
        }

        public InstrumentModel CurrentInstrument
        {
            get => _currentInstrument;
            // Private, so only InitializeAsync assigns it. SetProperty raises PropertyChanged only
            // when the new value differs from the stored one.
            private set => SetProperty(ref _currentInstrument, value);
        }

        public async Task InitializeAsync(INavigationParameters parameters)
        {
            // Runs outside the try block, so an exception while reading the cached instrument is
            // not caught by the handlers below and reaches the caller.
            CurrentInstrument = CurrentInstrumentHelper.GetCurrentCachedInstrument();
            try
            {
                // A canceled operation ends initialization with no alert. Every other exception is
                // reported once to the user and logged.
                await InternalInitializeAsync(parameters).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception e)
            {
                // The developer message names the concrete subclass, e.g. "initializing
                // FooViewModel failed" for a subclass named FooViewModel.
                HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"), $"initializing {GetType().Name} failed", e);
            }
        }

        protected virtual Task InternalInitializeAsync(INavigationParameters parameters)
        {
            return Task.CompletedTask;
        }
    }
}

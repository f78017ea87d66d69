/*
 * Marks this page as seen in local storage, then preloads the learn path for the cached current
 * instrument. The page stays for at least MinimumAnimationDuration even when the preload finishes
 * sooner. Afterwards it navigates to the root tab page, forwarding the incoming parameters. This
 * navigation sits in a finally block, so it also happens when no instrument is selected, when the
 * wait is cancelled, and when the preload throws. In those cases the error is logged, or the
 * cancellation is swallowed.
 */
using System;
using System.Threading.Tasks;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Common.TaskDelayer;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Model;
using Welrito.Mobile.Model.TabbedPage;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.LearnPath.LearnPathDataLoader;

namespace Welrito.Mobile.ViewModels.Onboarding
{
    public class PreloadLearnPathPageViewModel : PrismViewModelBase, IInitialize
    {
        /// <summary>
        /// Local storage key that Initialize sets to true.
        /// </summary>
        public const string HasPreloadLearnPathPageAlreadySeen = "hasPreloadLearnPathPageAlreadySeen";
        private readonly ILearnPathDataLoader _learnPathDataLoader;
        /// <summary>
        /// Captured once at construction; null means no instrument is selected, and Initialize then
        /// skips the preload.
        /// </summary>
        private readonly InstrumentModel _currentInstrument;
        private readonly ITaskDelayer _taskDelayer;
        /// <summary>
        /// Minimum wait passed to the task delayer, run alongside the preload.
        /// </summary>
        private const int MinimumAnimationDuration = 3000;

        public PreloadLearnPathPageViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IAuthManager authManager,
            IMobileStorageFactory mobileStorageFactory,
            ILearnPathDataLoader learnPathDataLoader,
            ICurrentInstrumentHelper currentInstrumentHelper,
            IMainThreadService mainThreadService,
            ITaskDelayer taskDelayer,
            IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory, mainThreadService, NLog.LogManager.GetCurrentClassLogger(), environmentProvider)
        {
            this._learnPathDataLoader = learnPathDataLoader;
            this._taskDelayer = taskDelayer;
            this._currentInstrument = currentInstrumentHelper.GetCurrentCachedInstrument();
        }

        public async void Initialize(INavigationParameters parameters)
        {
            try
            {
                // Set before any check, so the page counts as seen even when the preload fails or
                // is skipped.
                this.MobileStorageFactory.LocalStorage.SetBool(HasPreloadLearnPathPageAlreadySeen, true);
                // The early return skips the preload, but the finally block still navigates to the
                // root tab page.
                if (this._currentInstrument is null)
                {
                    var errorMessage = $"{nameof(PreloadLearnPathPageViewModel)} needs a selected instrument";
                    this.Logger.Error(new InstrumentNotSelectedException(errorMessage), errorMessage);
                    return;
                }

                // WhenAll waits for the slower of the two tasks. A 1000 preload still waits out
                // the full 3000 delay, while a 5000 preload sets the wait itself. Cancelling the
                // request token ends the delay with an OperationCanceledException, which is
                // swallowed below.
                await Task.WhenAll(
                    this._learnPathDataLoader.PreloadAsync(this, this._currentInstrument),
                    this._taskDelayer.DelayAsync(MinimumAnimationDuration, this.RequestsCancellationToken))
                    .ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            { 
                // no error
            }
            catch (Exception e)
            {
                this.Logger.Error(e, "Something wennt wrong openening first lesson entry");
            }
            finally
            {
                // The leading slash makes this an absolute Prism route, which replaces the
                // navigation stack with NavigationPage and RootTabPage.
                await this.NavigateAsync("/NavigationPage/RootTabPage", parameters).ConfigureAwait(false);
            }
        }
    }

    /// <summary>
    /// Logged as the error when Initialize runs without a selected instrument.
    /// </summary>
    public class InstrumentNotSelectedException : MessageOnlyException
    {
        public InstrumentNotSelectedException(string errorMessage)
            : base(errorMessage)
        {
        }
    }
}

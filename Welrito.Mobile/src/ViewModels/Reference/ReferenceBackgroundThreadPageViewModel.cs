/*
 * When the page is navigated to, this starts a hundred thread-pool tasks. Each task writes the
 * bound IsInMainThread, Text1 and Text2 properties from off the UI thread, with a random pause
 * between the two text writes. The free-trial cancellation check is passed to the injected offer
 * manager, with this view model as the argument.
 */
using System;
using NLog;
using Prism.AppModel;
using Prism.Navigation;
using Prism.Services;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels._Helper.FreeTrialCancellation;
using Welrito.Mobile.ViewModels.Base;
using System.Threading.Tasks;
using Welrito.Common;
using Xamarin.Essentials;

namespace Welrito.Mobile.ViewModels.Reference
{
    public class ReferenceBackgroundThreadPageViewModel : PrismViewModelBase, INavigatedAware, IFreeTrialCancellationOfferAware
    {
        private readonly IFreeTrialCancellationOfferManager _freeTrialCancellationOfferManager;

        private string _text1;
        public string Text1
        {
            get => _text1;
            set => SetProperty(ref _text1, value);
        }

        private string _text2;
        public string Text2
        {
            get => _text2;
            set => SetProperty(ref _text2, value);
        }

        private bool _isInMainThread;
        public bool IsInMainThread
        {
            get => _isInMainThread;
            set => SetProperty(ref _isInMainThread, value);
        }


        public ReferenceBackgroundThreadPageViewModel(INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IAuthManager authManager,
            IMobileStorageFactory mobileStorageFactory,
            IMainThreadService mainThreadService,
            IFreeTrialCancellationOfferManager freeTrialCancellationOfferManager, 
            IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory, mainThreadService, LogManager.GetCurrentClassLogger(), environmentProvider)
        {
            _freeTrialCancellationOfferManager = freeTrialCancellationOfferManager;
        }


        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            var random = new Random();

            for (var i = 0; i < 100; i++)
            {
                // The copy is needed because the for-loop variable is shared by all iterations.
                // The lambdas run later, when i has usually moved on, often to 100, so each task
                // needs this iteration's own value.
                var index = i;
                Task.Run(async () =>
                {
                    // Task.Run schedules the body on a thread-pool thread, so this normally
                    // records false.
                    IsInMainThread = MainThread.IsMainThread;

                    Text1 = $"Text {index}";
                    // Next(1000, 3000) excludes its upper bound, so the pause is 1000 to 2999 ms,
                    // and the Text2 writes land in a scattered order.
                    await Task.Delay(random.Next(1000, 3000)).ConfigureAwait(false);
                    // The value mirrors the index: index 0 writes "Text 100" and index 99 writes
                    // "Text 1".
                    Text2 = $"Text {100 - index}";
                });
            }
        }

        public Task OnFreeTrialCancellationCheckTriggeredAsync()
        {
            // This view model is passed to the manager so the offer check runs against this page.
            return _freeTrialCancellationOfferManager.CheckAndShowFreeTrialCancellationOfferAsync(this);
        }
    }
}

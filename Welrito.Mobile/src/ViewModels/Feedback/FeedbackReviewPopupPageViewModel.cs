/*
 * Asks the user for an app store review in a popup. Both commands navigate back one level with
 * FeedbackLessonCompletedParamKey set to true. GiveReviewCommand also opens the store review page
 * through IStoreReviewManager once that navigation has completed.
 */
using Prism.Navigation;
using Prism.Services;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Helper;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.StoreReviews;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using NLog;
using Welrito.Common;

namespace Welrito.Mobile.ViewModels.Feedback
{
    public class FeedbackReviewPopupPageViewModel : PrismPopupViewModelBase
    {
        private readonly IStoreReviewManager _storeReviewManager;
        private ICommand? _giveReviewCommand;
        private ICommand? _skipCommand;

        public ICommand GiveReviewCommand => _giveReviewCommand ??= new TrackableDelegateCommand(this, GetCommandName(), async () =>
        {
            // The navigation is awaited first, so the popup is already closed when the store
            // review page opens.
            await NavigateAsync("../",new NavigationParameters { { "FeedbackLessonCompletedParamKey", true } }).ConfigureAwait(true);
            _storeReviewManager.OpenStoreReviewPage();
        });
        
        /// <summary>
        /// Sends the same parameter as GiveReviewCommand but opens no store page, and passes the
        /// extra null and true arguments to NavigateAsync.
        /// </summary>
        public ICommand SkipCommand => _skipCommand ??= new TrackableDelegateCommand(this, GetCommandName(), () => NavigateAsync("../", new NavigationParameters { { "FeedbackLessonCompletedParamKey", true } }, null, true));

        public FeedbackReviewPopupPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDeviceService deviceService, IBehaviorTracker behaviorTracker, IAuthManager authManager, IMobileStorageFactory mobileStorageFactory, IMainThreadService mainThreadService, Logger logger, IStoreReviewManager storeReviewManager, IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory, mainThreadService, logger, environmentProvider)
        {
            _storeReviewManager = storeReviewManager;
        }
    }
}

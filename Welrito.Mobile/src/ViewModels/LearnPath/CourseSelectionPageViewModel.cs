/*
 * Lets the user pick a course from those offered by the course selection manager. Initialize fills
 * the bindable course list and the legacy-option flag from the manager. Choosing a course reports
 * it to the manager and closes the page, so the choice reaches the rest of the app through the
 * manager rather than through navigation parameters. A further command opens a help article in the
 * browser, and free-trial cancellation checks are handed to the offer manager with this view model
 * as context.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Prism.Navigation;
using Prism.Services;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Model.LearnPath;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.ViewModels._Helper.CourseSelectionManager;
using Welrito.Mobile.ViewModels._Helper.FreeTrialCancellation;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using System.Threading.Tasks;
using Welrito.Common;

namespace Welrito.Mobile.ViewModels.LearnPath
{
    public class CourseSelectionPageViewModel : PrismViewModelBase, IInitialize, IFreeTrialCancellationOfferAware
    {
        private readonly ICourseSelectionManager _courseSelectionManager;
        private readonly IFreeTrialCancellationOfferManager _freeTrialCancellationOfferManager;

        /// <summary>
        /// Replaced as a whole in Initialize; null until then.
        /// </summary>
        private IReadOnlyCollection<CourseModel> _availableCourses;
        public IReadOnlyCollection<CourseModel> AvailableCourses
        {
            get => _availableCourses;
            set => SetProperty(ref _availableCourses, value);
        }

        /// <summary>
        /// Stays null until Initialize assigns it.
        /// </summary>
        private bool? _showLegacyOption;
        public bool? ShowLegacyOption
        {
            get => _showLegacyOption;
            set => SetProperty(ref _showLegacyOption, value);
        }

        private BusinessAwareDelegateCommand<CourseModel> _onCourseSelectedCommand;

        public ICommand OnCourseSelectedCommand => _onCourseSelectedCommand ??= new BusinessAwareDelegateCommand<CourseModel>(
            this, 
            GetCommandName(nameof(OnCourseSelectedCommand)), 
            async selectedCourse =>
            {
                // The selection is passed to the manager before the page closes; going back
                // carries no result parameters.
                _courseSelectionManager.NotifyCourseSelected(selectedCourse);
                await GoBackAsync().ConfigureAwait(false);
            });

        private BusinessAwareDelegateCommand<string>? _moreInfoCommand;

        /// <summary>
        /// The string parameter from the view is ignored, so every caller opens the same help
        /// article.
        /// </summary>
        public ICommand MoreInfoCommand => _moreInfoCommand ??= new BusinessAwareDelegateCommand<string>(this, GetCommandName(nameof(MoreInfoCommand)), (identifier) =>
        {
            OpenInBrowserAsync("https://help.example/hc/articles/360018925237");
        });

        public CourseSelectionPageViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IAuthManager authManager,
            IMobileStorageFactory mobileStorageFactory,
            ICourseSelectionManager courseSelectionManager,
            IMainThreadService mainThreadService,
            IFreeTrialCancellationOfferManager freeTrialCancellationOfferManager,
            IEnvironmentProvider environmentProvider
            ) 
            : base(
                navigationService, 
                pageDialogService, 
                deviceService, 
                behaviorTracker, 
                authManager, 
                mobileStorageFactory, 
                mainThreadService,
                NLog.LogManager.GetCurrentClassLogger(),
                environmentProvider)
        {
            _courseSelectionManager = courseSelectionManager;
            _freeTrialCancellationOfferManager = freeTrialCancellationOfferManager;
        }

        #region Lifecycle handling

        public void Initialize(INavigationParameters parameters)
        {
            // Wrapped in a read-only collection so the view cannot add or remove courses through
            // this property.
            AvailableCourses = new ReadOnlyCollection<CourseModel>(_courseSelectionManager.GetAvailableCourses());

            ShowLegacyOption = _courseSelectionManager.ShowLegacyCourse();
        }

        #endregion

        #region IFreeTrialCancellationOfferAware

        public Task OnFreeTrialCancellationCheckTriggeredAsync()
        {
            // Delegates the whole check to the offer manager, passing this view model as the page
            // context.
            return _freeTrialCancellationOfferManager.CheckAndShowFreeTrialCancellationOfferAsync(this);
        }

        #endregion
    }
}

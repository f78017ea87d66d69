/*
 * View model for one entry on the learn path, wrapping a LessonEntryModel together with flags for
 * its place in the list. A tap runs a lazily built command that navigates through the entry
 * navigator, passing this view model along. The command only navigates when the tapped entry is
 * active. The two animation commands get no value here; they stay null until they are assigned
 * from outside through SetProperty.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using NLog;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Model.LearnPath;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels._Helper.ActivitiesEntry;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Xamarin.CommunityToolkit.ObjectModel;

namespace Welrito.Mobile.ViewModels.LearnPath
{
    public class LessonEntryViewModel : PrismViewModelBase
    {
        private readonly IEntryNavigator _entryNavigator;
        private BusinessAwareDelegateCommand<LessonEntryModel> _onItemTappedCommand;
        private AsyncCommand<LessonEntryAnimationCommandParameter> _completedLessonEntryAnimationCommand;
        private AsyncCommand _currentLessonEntryAnimationCommand;

        public LessonEntryModel LessonEntry { get; }

        /// <summary>
        /// Built on first read and then cached. It acts on the entry given as its command
        /// parameter, not on LessonEntry. For an inactive entry it returns a completed task, so
        /// nothing happens.
        /// </summary>
        public BusinessAwareDelegateCommand<LessonEntryModel> OnItemTappedCommand =>
            _onItemTappedCommand ?? (_onItemTappedCommand =
                new BusinessAwareDelegateCommand<LessonEntryModel>(
                    this,
                    GetCommandName(nameof(OnItemTappedCommand)),
                    (LessonEntryModel lessonEntry) =>
                        lessonEntry.IsActive
                            ? _entryNavigator.NavigateToEntryAsync(lessonEntry, this)
                            : Task.CompletedTask));

        /// <summary>
        /// Stays null until it is assigned; the setter goes through SetProperty.
        /// </summary>
        public AsyncCommand<LessonEntryAnimationCommandParameter> CompletedLessonEntryAnimationCommand
        {
            get => _completedLessonEntryAnimationCommand;
            set => SetProperty(ref _completedLessonEntryAnimationCommand, value);
        }

        public AsyncCommand CurrentLessonEntryAnimationCommand
        {
            get => _currentLessonEntryAnimationCommand;
            set => SetProperty(ref _currentLessonEntryAnimationCommand, value);
        }

        /// <summary>
        /// Set only in the constructor. LessonEntryConverter sets both flags from the entry's index
        /// in its list.
        /// </summary>
        public bool IsFirstEntry { get; }

        public bool IsLastEntry { get; }

        public LessonEntryViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IAuthManager authManager,
            IMobileStorageFactory mobileStorageFactory,
            IMainThreadService mainThreadService,
            IEntryNavigator entryNavigator,
            LessonEntryModel lessonEntryModel,
            bool isFirstEntry,
            bool isLastEntry,
            IEnvironmentProvider environmentProvider)
            : base(
                navigationService,
                pageDialogService,
                deviceService,
                behaviorTracker,
                authManager,
                mobileStorageFactory,
                mainThreadService,
                LogManager.GetCurrentClassLogger(),
                environmentProvider)
        {
            LessonEntry = lessonEntryModel;
            IsFirstEntry = isFirstEntry;
            IsLastEntry = isLastEntry;
            _entryNavigator = entryNavigator;
        }
    }
}

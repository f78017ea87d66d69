/*
 * Shows a popup with eight selectable scores and turns the chosen score into a FeedbackState that
 * decides where the flow goes next. SelectItemCommand keeps a single score selected and sets
 * FeedbackState, whose setter also refreshes CanContinue. ContinueCommand logs the selected score
 * as an analytics event and a user property, then goes back with NextPageParamKey naming the
 * follow-up popup: FeedbackMorePopupPage for a Sad state and FeedbackReviewPopupPage for any other
 * state.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using NLog;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Enums;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Model;
using Welrito.Mobile.Model.Feedback;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;

namespace Welrito.Mobile.ViewModels.Feedback
{
    public class FeedbackPopupPageViewModel : PrismPopupViewModelBase
    {
        private ICommand? _selectItemCommand;
        private ICommand? _continueCommand;
        private FeedbackState _feedbackState;
        /// <summary>
        /// Fixed list built in the constructor, holding values 1 to 8, all unselected at first.
        /// </summary>
        public IReadOnlyList<FeedbackScoreModel> Scores { get; }
        public ICommand SelectItemCommand => _selectItemCommand ??= new TrackableDelegateCommand<FeedbackScoreModel>(this, GetCommandName(), (FeedbackScoreModel selectedScore) =>
        {
            // Every score is cleared before the new one is marked, so at most one score is
            // selected at a time.
            foreach (var score in Scores)
            {
                score.IsSelected = false;
            }

            selectedScore.IsSelected = true;
            // Scores 1–4 map to Sad, 5–6 to Normal and 7–8 to Happy; for example, 6 fails < 5 but
            // passes < 7 and gives Normal.
            FeedbackState = selectedScore.Value switch { < 5 => FeedbackState.Sad, < 7 => FeedbackState.Normal, _ => FeedbackState.Happy };
        });
        /// <summary>
        /// FeedbackState stays Unanswered until the first selection.
        /// </summary>
        public bool CanContinue => FeedbackState != FeedbackState.Unanswered;
        public ICommand ContinueCommand => _continueCommand ??= new TrackableDelegateCommand(this, GetCommandName(), () =>
        {
            // Sends -1 when no score is selected.
            var selectedValue = Scores.FirstOrDefault(x => x.IsSelected)?.Value ?? -1;
            BehaviorTracker.LogEvent("nps_submitted", new Dictionary<string, object> { { "score", selectedValue } });
            BehaviorTracker.SetUserProperty("nps_score", selectedValue);
            // Only Sad leads to the free-text popup; Normal and Happy both lead to the review
            // popup.
            if (_feedbackState == FeedbackState.Sad)
            {
                return GoBackAsync(new NavigationParameters { { "NextPageParamKey", "FeedbackMorePopupPage" } });
            }
            return GoBackAsync(new NavigationParameters { { "NextPageParamKey", "FeedbackReviewPopupPage" } });
        });

        public FeedbackState FeedbackState
        {
            get => _feedbackState;
            set
            {
                SetProperty(ref _feedbackState, value);
                RaisePropertyChanged(nameof(CanContinue));
            }
        }

        public FeedbackPopupPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDeviceService deviceService, IBehaviorTracker behaviorTracker, IAuthManager authManager, IMobileStorageFactory mobileStorageFactory, IMainThreadService mainThreadService, Logger logger, IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory, mainThreadService, logger, environmentProvider)
        {
            var list = new List<int>();
            // Inclusive bounds give the eight values 1 through 8.
            for (int i = 1; i <= 8; i++)
            {
                list.Add(i);
            }
            Scores = list.Select(x => new FeedbackScoreModel(x, false)).ToList();
        }
    }
}

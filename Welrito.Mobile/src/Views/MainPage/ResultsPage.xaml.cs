/*
 * Code-behind for the results screen: it fades and slides the daily goal and leaderboard sections
 * into view, and switches the try-again button between a centered single-button layout and a
 * side-by-side layout with a Done button. The constructor creates two animation commands and binds
 * each to a same-named path on the binding context. The daily goal command also runs the gradient
 * bar's own animation before its task completes. Between binding-context changes and SafeDestroy
 * the page listens to the view model, but only IsShowingDoneButton changes alter the button
 * layout.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Prism.Navigation;
using Welrito.Mobile.CustomControls.Buttons.WithConfig;
using Welrito.Mobile.CustomControls.Buttons.WithConfig.Config;
using Welrito.Mobile.CustomControls.GradientBarCharts;
using Welrito.Mobile.Helper;
using Welrito.Mobile.ViewModels.MainPage;
using Welrito.Mobile.Views.Base;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NLog;
using Welrito.Mobile.Resources;
using Welrito.Mobile.Theming;

namespace Welrito.Mobile.Views.MainPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResultsPage : PrismPageBase
    {
        /// <summary>
        /// Starting vertical offset for both section animations; each container slides from 50 to 0
        /// while it fades in.
        /// </summary>
        private const int Translation = 50;
        /// <summary>
        /// Duration in milliseconds passed to Animation.Commit, so the slide lasts 300 ms.
        /// </summary>
        private const uint AnimationLength = 300;

        /// <summary>
        /// Null when the binding context is not a ResultsPageViewModel, which is why subscription
        /// and unsubscription check it first.
        /// </summary>
        private ResultsPageViewModel ViewModel => BindingContext as ResultsPageViewModel;

        public AsyncCommand<GoalGradientBarCommandParameter> DailyGoalAnimationCommand
        {
            get => (AsyncCommand<GoalGradientBarCommandParameter>)GetValue(DailyGoalAnimationCommandProperty);
            set => SetValue(DailyGoalAnimationCommandProperty, value);
        }

        public AsyncCommand LeaderboardAnimationCommand
        {
            get => (AsyncCommand)GetValue(LeaderboardAnimationCommandProperty);
            set => SetValue(LeaderboardAnimationCommandProperty, value);
        }

        public ResultsPage() : base(LogManager.GetCurrentClassLogger())
        {
            InitializeComponent();

            DailyGoalAnimationCommand = new AsyncCommand<GoalGradientBarCommandParameter>(
                execute: AnimateDailyGoalAsync);

            // The leaderboard command may start again while a previous run is still pending;
            // AnimateLeaderboardAsync aborts the running animation by name at its start.
            LeaderboardAnimationCommand = new AsyncCommand(
                execute: AnimateLeaderboardAsync, allowsMultipleExecutions: true);
            
            RegisterSkiaComponent(BarChart);
            RegisterSkiaComponent(HighScoreBarChart);
            RegisterSkiaComponent(DailyGoalGradientBar);

            // Removed again in SafeDestroy.
            ButtonContainer.SizeChanged += OnButtonContainerSizeChanged;
            ScoreExpander.ExpandAnimationEasing = Easing.SpringIn;
            ScoreExpander.CollapseAnimationEasing = Easing.SpringOut;

            this.SetBinding(DailyGoalAnimationCommandProperty, nameof(DailyGoalAnimationCommand));
            this.SetBinding(LeaderboardAnimationCommandProperty, nameof(LeaderboardAnimationCommand));
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (ViewModel != null)
            {
                ViewModel.PropertyChanged += ResultsPageViewModelPropertyChanged;
            }
        }

        protected override void SafeOnDisappearing()
        {
            base.SafeOnDisappearing();
            // Stops the gradient bar when the page is hidden, so its animation does not keep
            // running off screen.
            DailyGoalGradientBar.StopAnimation();
        }

        protected override void SafeDestroy()
        {
            base.SafeDestroy();
            
            if (ViewModel != null)
            {
                ViewModel.PropertyChanged -= ResultsPageViewModelPropertyChanged;
            }

            GoldUserRank.Destroy();
            SilverUserRank.Destroy();
            BronzeUserRank.Destroy();
            CurrentUserRank.Destroy();

            ButtonContainer.SizeChanged -= OnButtonContainerSizeChanged;
        }

        private void OnButtonContainerSizeChanged(object sender, EventArgs e)
        {
            // Acts only in single-button mode (span 2) and only after layout has given the
            // container a positive width; a 320-wide container, for example, gives a width request
            // of 160.
            if (Grid.GetColumnSpan(TryAgainButton) != 2 || ButtonContainer.Width <= 0)
            {
                return;
            }

            TryAgainButton.WidthRequest = ButtonContainer.Width / 2;
        }

        private void ResultsPageViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every other property change is ignored.
            if (!(sender is ResultsPageViewModel viewModel) || e.PropertyName != nameof(viewModel.IsShowingDoneButton))
            {
                return;
            }

            // Runs the layout changes on the UI thread whichever thread raised the event.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                if (viewModel.IsShowingDoneButton)
                {
                    Grid.SetColumnSpan(TryAgainButton, 1);
                    TryAgainButton.HorizontalOptions = LayoutOptions.FillAndExpand;

                    // Both buttons are widened to the larger width; widths of 120 and 90, for
                    // example, make both request 120, so they match side by side.
                    double maxWidth = Math.Max(TryAgainButton.Width, DoneButton.Width);

                    if (TryAgainButton.Width < maxWidth)
                    {
                        TryAgainButton.WidthRequest = maxWidth;
                    }

                    // The outlined style with a purple border sets try-again apart from the Done
                    // button beside it.
                    TryAgainButton.ButtonConfig = new OutlinedButtonConfiguration()
                    {
                        BasedOn = Application.Current.Resources.GetResource<OutlinedButtonConfiguration>("DefaultOutlinedButtonConfig"),
                        BorderColor = ColorLoader.ColorPurple.FormsColor,
                        Text = ResxHelper.Localize("ResultsPageTryAgainButton")
                    };

                    if (DoneButton.Width < maxWidth)
                    {
                        DoneButton.WidthRequest = maxWidth;
                    }

                    return;
                }

                // Done is hidden, so try-again returns to spanning both columns, centered and in
                // the contained style.
                SetTryAgainButtonInSingleMode();
            });
        }

        private void SetTryAgainButtonInSingleMode()
        {
            Grid.SetColumnSpan(TryAgainButton, 2);

            TryAgainButton.ButtonConfig = new ContainedButtonConfiguration()
            {
                Text = ResxHelper.Localize("ResultsPageTryAgainButton"),
                BasedOn = Application.Current.Resources.GetResource<ContainedButtonConfiguration>("DefaultContainedButtonConfig")
            };

            TryAgainButton.HorizontalOptions = LayoutOptions.Center;
        }

        private void ScoreExpander_OnTapped(object sender, EventArgs e)
        {
            // Flips the indicator image around the X axis to match the expander's state.
            ScoreIndicatorImage.RotateXTo(ScoreExpander.IsExpanded ? 180 : 0);
        }

        private Task AnimateDailyGoalAsync(GoalGradientBarCommandParameter parameter)
        {
            // Aborting by the same name used in Commit stops a run that is still in progress, so
            // two runs do not both set opacity and translation.
            this.AbortAnimation("DailyGoalAnimation");
            var tcs = new TaskCompletionSource<bool>();

            Animation animation = new Animation();

            // Opacity reaches 1 halfway through, after 150 ms, while the slide keeps going for the
            // full 300 ms.
            animation.Add(0, 0.5, new Animation(v => DailyGoalContainer.Opacity = v, 0, 1));
            animation.Add(0, 1, new Animation(v => DailyGoalContainer.TranslationY = v, Translation, 0));

            // Runs at 16 ms per frame. The returned task completes only after the gradient bar
            // animation finishes, and it carries the callback's boolean flag as its result.
            animation.Commit(this, "DailyGoalAnimation", 16, AnimationLength, null, async (d, b) =>
            {
                await DailyGoalGradientBar.DoAnimationCommand.ExecuteAsync(parameter).ConfigureAwait(false);
                tcs.TrySetResult(b);
            });

            return tcs.Task;
        }

        private Task AnimateLeaderboardAsync()
        {
            this.AbortAnimation("LeaderboardAnimation");
            var tcs = new TaskCompletionSource<bool>();

            Animation animation = new Animation();

            animation.Add(0, 0.5, new Animation(v => LeaderboardContainer.Opacity = v, 0, 1));
            animation.Add(0, 1, new Animation(v => LeaderboardContainer.TranslationY = v, Translation, 0));

            // Unlike the daily goal animation, this task completes as soon as the fade and slide
            // end.
            animation.Commit(this, "LeaderboardAnimation", 16, AnimationLength, null, (d, b) =>
            {
                tcs.TrySetResult(b);
            });

            return tcs.Task;
        }
    }
}

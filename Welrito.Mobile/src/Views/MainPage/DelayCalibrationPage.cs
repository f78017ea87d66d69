/*
 * Shows a delay-calibration flow as four stacked panels built in code, and UpdatePanels makes one
 * of them visible from the view model's CalibrationStarted, CalibrationResultAvailable and
 * CalibrationSuccessful flags. The page subscribes to the PropertyChanged of whatever
 * DelayCalibrationPageViewModel is its binding context and re-evaluates visibility after any
 * property change; the buttons reach the view model only through Command bindings.
 */
using System.ComponentModel;
using Welrito.Mobile.Helper;
using Welrito.Mobile.ViewModels.MainPage;
using Xamarin.Forms;

namespace Welrito.Mobile.Views.MainPage
{
    public partial class DelayCalibrationPage
    {
        #region Layout

        private StackLayout _introStackLayout;
        private StackLayout _runningStackLayout;
        private StackLayout _successStackLayout;
        private StackLayout _failedStackLayout;
        private DelayCalibrationPageViewModel _viewModel;

        /// <summary>
        /// Four panels, one shown at a time from the view model's state: the start screen with its
        /// hints, the running measurement with the recognised-tones count, and the success or
        /// failure result (retry or skip).
        /// </summary>
        private void InitializeComponent()
        {
            _introStackLayout = CreatePanel(
                CreateLabel("DelayCalibrationPageHeading", true),
                CreateLabel("DelayCalibrationPageInfoLabel"),
                CreateLabel("DelayCalibrationPageHintLabel1"),
                CreateLabel("DelayCalibrationPageHintLabel2"),
                CreateLabel("DelayCalibrationPageHintLabel3"),
                CreateButton("DelayCalibrationPageStartButton", nameof(DelayCalibrationPageViewModel.StartStopCommand)),
                CreateButton("DelayCalibrationPageSkipButton", nameof(DelayCalibrationPageViewModel.GoBackCommand)),
                CreateLabel("DelayCalibrationPageSkipInfoLabel"));

            var progressLabel = new Label { HorizontalTextAlignment = TextAlignment.Center };
            progressLabel.SetBinding(Label.TextProperty, nameof(DelayCalibrationPageViewModel.ProgressText));
            _runningStackLayout = CreatePanel(
                CreateLabel("DelayCalibrationPageRunningHeading", true),
                CreateLabel("DelayCalibrationPageRunningVolumeHintLabel"),
                progressLabel,
                CreateButton("DelayCalibrationPageCancelButton", nameof(DelayCalibrationPageViewModel.StartStopCommand)));

            _successStackLayout = CreatePanel(
                CreateLabel("DelayCalibrationPageResultSuccessHeading", true),
                CreateButton("DelayCalibrationPageResultSuccessContinueButton", nameof(DelayCalibrationPageViewModel.GoBackCommand)));

            _failedStackLayout = CreatePanel(
                CreateLabel("DelayCalibrationPageResultFailedHeading", true),
                CreateLabel("DelayCalibrationPageResultFailedInfoLabel"),
                CreateButton("DelayCalibrationPageResultFailedRetryButton", nameof(DelayCalibrationPageViewModel.RepeatCalibrationCommand)),
                CreateButton("DelayCalibrationPageSkipButton", nameof(DelayCalibrationPageViewModel.GoBackCommand)));

            var content = new StackLayout { Padding = new Thickness(30), BackgroundColor = Color.White };
            content.Children.Add(_introStackLayout);
            content.Children.Add(_runningStackLayout);
            content.Children.Add(_successStackLayout);
            content.Children.Add(_failedStackLayout);
            Content = new ScrollView { Content = content };
            UpdatePanels();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Detaching the previous view model stops it from toggling this page's panels after a
            // context switch.
            if (_viewModel != null)
            {
                _viewModel.PropertyChanged -= ViewModel_PropertyChanged;
            }

            _viewModel = BindingContext as DelayCalibrationPageViewModel;
            if (_viewModel != null)
            {
                _viewModel.PropertyChanged += ViewModel_PropertyChanged;
            }

            UpdatePanels();
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change triggers a full re-evaluation, queued so the views are touched
            // only on the main thread even when the change is raised elsewhere.
            Device.BeginInvokeOnMainThread(UpdatePanels);
        }

        private void UpdatePanels()
        {
            // If this runs before InitializeComponent has built the panels, there is nothing to
            // show or hide yet.
            if (_introStackLayout == null)
            {
                return;
            }

            // Without a view model every flag counts as false, so only the intro panel shows.
            var started = _viewModel?.CalibrationStarted ?? false;
            var resultAvailable = _viewModel?.CalibrationResultAvailable ?? false;
            var successful = _viewModel?.CalibrationSuccessful ?? false;
            // Running wins over any earlier result; e.g. started false, result true, successful
            // false shows only the failed panel.
            _introStackLayout.IsVisible = !started && !resultAvailable;
            _runningStackLayout.IsVisible = started;
            _successStackLayout.IsVisible = !started && resultAvailable && successful;
            _failedStackLayout.IsVisible = !started && resultAvailable && !successful;
        }

        private static StackLayout CreatePanel(params View[] children)
        {
            var stackLayout = new StackLayout { Spacing = 16 };
            foreach (var child in children)
            {
                stackLayout.Children.Add(child);
            }

            return stackLayout;
        }

        private static Label CreateLabel(string textKey, bool isHeading = false)
        {
            return new Label
            {
                Text = ResxHelper.Localize(textKey),
                FontAttributes = isHeading ? FontAttributes.Bold : FontAttributes.None,
                HorizontalTextAlignment = TextAlignment.Center
            };
        }

        private static Button CreateButton(string textKey, string commandPath)
        {
            var button = new Button { Text = ResxHelper.Localize(textKey) };
            // Binds against the inherited binding context, so the command is picked up once the
            // view model is set.
            button.SetBinding(Button.CommandProperty, commandPath);
            return button;
        }

        #endregion
    }
}

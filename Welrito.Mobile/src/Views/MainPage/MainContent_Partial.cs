/*
 * Sets up the main content view's bindable properties and data bindings, linking its score sheet,
 * tap area, buttons, hints and settings controls to properties and commands on the binding
 * context. InitializeBindings attaches each control binding by path. No binding sets a Source, so
 * each path resolves against that control's BindingContext, which it normally inherits from this
 * view. SessionStarted and SettingsModel are two-way bindable properties with static change
 * callbacks. Display changes are forwarded to the bottom stack layout logic.
 */
using Prism.AppModel;
using Prism.Navigation;
using Welrito.Common;
using Welrito.Mobile.CustomControls.Buttons.WithConfig;
using Welrito.Mobile.CustomControls.CustomContentView;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.Model;
using Welrito.Mobile.SkiaFormsIntegration;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Welrito.Mobile.Views.MainPage
{
    public partial class MainContent : ContentView, ISkiaComponentsAware, ILazyViewLifecycleAware, IApplicationLifecycleAware, ISafeAreaInsetsAware, IDestructible
    {
        /// <summary>
        /// CubicOut slows down toward the end. It maps progress t to (t-1)^3+1, so at t = 0.5 the
        /// animated value is already 87.5% of the way there.
        /// </summary>
        private static readonly Easing AnimationEasingFunction = Easing.CubicOut;

        /// <summary>
        /// Static, so every MainContent instance shares this one mutex instead of each view having
        /// its own.
        /// </summary>
        private static readonly AsyncMutex AnimationMutex = new AsyncMutex();

        /// <summary>
        /// Defaults to false and binds two-way, so bound controls can change it too.
        /// SessionStartedPropertyChanged runs when the value changes.
        /// </summary>
        public static readonly BindableProperty SessionStartedProperty = BindableProperty.Create(
            nameof(SessionStarted),
            typeof(bool),
            typeof(MainContent),
            false,
            BindingMode.TwoWay,
            null,
            SessionStartedPropertyChanged
        );

        /// <summary>
        /// Defaults to null and binds two-way. SettingsModelPropertyChanged runs when a different
        /// model is assigned.
        /// </summary>
        public static readonly BindableProperty SettingsModelProperty = BindableProperty.Create(
            nameof(SettingsModel),
            typeof(MainPageSettingsModel),
            typeof(MainPage),
            null,
            BindingMode.TwoWay,
            null,
            SettingsModelPropertyChanged
        );

        /// <summary>
        /// Must run after the named controls are created, because it calls SetBinding on each of
        /// them and would throw on a null field.
        /// </summary>
        private void InitializeBindings()
        {
            ScoreSheet.SetBinding(XamlCanvasScoreSheet.ScoreSheetProperty, new Binding("ScoreSheet", BindingMode.TwoWay));

            // The tap area's in-progress flag shares SessionStarted through a two-way binding, so
            // a change on either side updates the other.
            RhythmGameTapArea.SetBinding(CustomControls.CustomContentView.RhythmGameTapArea.IsRhythmUpdateInProgressProperty, new Binding("SessionStarted", BindingMode.TwoWay));
            RhythmGameTapArea.SetBinding(CustomControls.CustomContentView.RhythmGameTapArea.IsPlayingInListenModeProperty, new Binding("IsPlayingInListenMode", BindingMode.TwoWay));
            // These commands are one-way: the tap area receives them from the context to report
            // score sheet errors and zoom limits, and never writes them back.
            RhythmGameTapArea.SetBinding(CustomControls.CustomContentView.RhythmGameTapArea.ErrorOccuredInScoreSheetCommandProperty, new Binding("ErrorOccuredInScoreSheetCommand", BindingMode.OneWay));
            RhythmGameTapArea.SetBinding(CustomControls.CustomContentView.RhythmGameTapArea.MinZoomReachedInScoreSheetCommandProperty, new Binding("MinZoomReachedInScoreSheetCommand", BindingMode.OneWay));
            RhythmGameTapArea.SetBinding(CustomControls.CustomContentView.RhythmGameTapArea.MaxZoomReachedInScoreSheetCommandProperty, new Binding("MaxZoomReachedInScoreSheetCommand", BindingMode.OneWay));

            // These paths go through SettingsModel.UserSettingsModel.PersistentUserSettings. If
            // any link in the path is null, the binding resolves to nothing and the control gets
            // its default value.
            StartRhythmGameButton.SetBinding(CustomButton.IsColorAnimationActiveProperty, new Binding("SettingsModel.UserSettingsModel.PersistentUserSettings.PositionIndicatorLineBeatAnimated", BindingMode.TwoWay));
            StartNotePickerButton.SetBinding(CustomButton.IsEnabledProperty, new Binding("SettingsModel.UserSettingsModel.PersistentUserSettings.PositionIndicatorBallVisualized", BindingMode.TwoWay));
            HeadphonesIcon.SetBinding(CustomControls.CheckBox.IsCheckedProperty, new Binding("SettingsModel.UserSettingsModel.PersistentUserSettings.ExpertModeActive", BindingMode.TwoWay));

            ScoreSheet.SetBinding(XamlCanvasScoreSheet.SessionInfoProperty, new Binding("SettingsModel.WelritoSessionInfo", BindingMode.TwoWay));
            ScoreSheet.SetBinding(XamlCanvasScoreSheet.OnScoreSheetStoppedCommandProperty, new Binding("OnScoreSheetStoppedCommand", BindingMode.OneWay));
            // OneWayToSource reverses the usual direction: the score sheet supplies this command,
            // and the binding pushes it into the context's PlayCurrentNotePickerNoteCommand.
            ScoreSheet.SetBinding(XamlCanvasScoreSheet.PlayCurrentNotePickerNoteCommandProperty, new Binding("PlayCurrentNotePickerNoteCommand", BindingMode.OneWayToSource));
            ScoreSheet.SetBinding(XamlCanvasScoreSheet.CustomScaleFactorProperty, new Binding("SettingsModel.UserSettingsModel.PersistentUserSettings.ScoreSheetZoomLevel", BindingMode.TwoWay));

            // Each hint gets one command for taps and another for its completion fade, and the
            // repeat and part-completed hints each use their own pair.
            RepeatHintImage.SetBinding(CanvasScoreSheetHint.TappedCommandProperty, new Binding("RepeatHintEnabledCommand", BindingMode.OneWay));
            RepeatHintImage.SetBinding(CanvasScoreSheetHint.CompletionFadeHintCommandProperty, new Binding("RepeatHintDisabledCommand", BindingMode.OneWay));
            PartCompletedHintImage.SetBinding(CanvasScoreSheetHint.TappedCommandProperty, new Binding("PartCompletedHintEnabledCommand", BindingMode.OneWay));
            PartCompletedHintImage.SetBinding(CanvasScoreSheetHint.CompletionFadeHintCommandProperty, new Binding("PartCompletedHintDisabledCommand", BindingMode.OneWay));

            SettingsButtons.SetBinding(MainPageSettingsButtons.SessionStartedProperty, new Binding("SessionStarted", BindingMode.TwoWay));

            BpmButton.SetBinding(BpmButtonWithImageIdentifierAsSourceAndLivefeedback.ImageIdentifierProperty, new Binding("SettingsModel.BeatDurationMusicNoteImageIdentifier", BindingMode.TwoWay));
            // Bpm flows one-way from the volatile settings into the button, unlike the two-way
            // image identifier above it.
            BpmButton.SetBinding(BpmButtonWithImageIdentifierAsSourceAndLivefeedback.BpmProperty, new Binding("SettingsModel.UserSettingsModel.VolatileUserSettings.Bpm", BindingMode.OneWay));
        }

        /// <summary>
        /// Matches the DeviceDisplay.MainDisplayInfoChanged handler signature. It takes the new
        /// display info from the event args and passes it to HandleBottomStackOrientation.
        /// </summary>
        private void OnMainDisplayInfoChanged(object sender, DisplayInfoChangedEventArgs args)
        {
            var displayInfo = args.DisplayInfo;

            HandleBottomStackOrientation(displayInfo);
        }
    }
}

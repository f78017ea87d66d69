/*
 * Main-page content view that drives a score sheet and a rhythm-game tap area, collapsing the
 * surrounding controls while a session runs and restoring them afterwards. The constructor records
 * the start-up height, padding and margin of the hideable controls, and the session-change
 * animation later uses those records to collapse and restore the same controls in the same order.
 * Page and app lifecycle callbacks switch the score sheet on and off, and tones started in the tap
 * area are forwarded to the score sheet until Destroy unhooks them. The bottom stack follows the
 * display's aspect ratio, and three looping pulse animations start once at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.AppModel;
using Prism.Navigation;
using Welrito.Common;
using Welrito.Mobile.Common;
using Welrito.Mobile.CustomControls.CustomContentView;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.Model;
using Welrito.Mobile.ViewModels.MainPage;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Welrito.Mobile.Views.MainPage
{
    public partial class MainContent : ContentView, ISkiaComponentsAware, ILazyViewLifecycleAware, IApplicationLifecycleAware, ISafeAreaInsetsAware, IDestructible
    {
        /// <summary>
        /// Milliseconds, shared by the hide/show fades and the score sheet's UI animation delay so
        /// both stay in step.
        /// </summary>
        private const uint AnimationDuration = 250;
        private readonly List<VisualElement> _controlsToHide;
        /// <summary>
        /// One (HeightRequest, Padding, Margin) entry per element of _controlsToHide that is a
        /// Layout, kept in list order; non-Layout elements get no entry.
        /// </summary>
        private readonly List<Tuple<double, Thickness, Thickness>> _controlsInitialHeightPaddingAndMargin;
        /// <summary>
        /// Spacing of ContentWrapper as built, restored when a session ends after being zeroed at
        /// session start.
        /// </summary>
        private readonly double _contentWrapperSpacing;

        public IReadOnlyList<IHasSkia> SkiaComponents
        {
            // Builds a new list on every read, so callers get a fresh snapshot rather than a
            // shared collection.
            get
            {
                return new List<IHasSkia>
                {
                    ScoreSheet,
                    RhythmGameTapArea
                };
            }
        }

        /// <summary>
        /// Static bindable-property callback; it is async void, so the awaited animation runs
        /// inside AnimationMutex.LockAsync and nothing is returned to the property system.
        /// </summary>
        private static async void SessionStartedPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            await AnimationMutex.LockAsync(async () =>
            {
                await ((MainContent) bindable).HOT_FIX_AnimateSessionPropertyChangedAsync().ConfigureAwait(true);
            }, true);
        }

        public bool SessionStarted
        {
            get { return (bool) GetValue(SessionStartedProperty); }
            set { SetValue(SessionStartedProperty, value); }
        }

        private static void SettingsModelPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            ((MainContent) bindable).SetPlayTypeControlsVisibility();
        }

        public MainPageSettingsModel SettingsModel
        {
            get { return (MainPageSettingsModel) GetValue(SettingsModelProperty); }
            set { SetValue(SettingsModelProperty, value); }
        }

        public MainContent()
        {
            InitializeComponent();
            Build();

            _controlsToHide = new List<VisualElement>
            {
                TopWrapper,
                BottomWrapper,
                SettingsButtons,
                TempoNoteWrapper
            };
            _controlsInitialHeightPaddingAndMargin = new List<Tuple<double, Thickness, Thickness>>();
            foreach (var visualElement in _controlsToHide)
            {
                if (visualElement is Layout layout)
                {
                    // Snapshots are taken before any session starts, so they hold the layout
                    // values as built.
                    _controlsInitialHeightPaddingAndMargin.Add(Tuple.Create(layout.HeightRequest, layout.Padding, layout.Margin));
                }
            }

            _contentWrapperSpacing = ContentWrapper.Spacing;

            RhythmGameTapArea.ToneStarted += ScoreSheet.StartTapTone;

            HandleBottomStackOrientation();

            // Re-evaluates the bottom stack layout whenever the display changes, for example on
            // rotation.
            DeviceDisplay.MainDisplayInfoChanged += (_, args) =>
            {
                var displayInfo = args.DisplayInfo;
                HandleBottomStackOrientation(displayInfo);
            };
        }

        private void HandleBottomStackOrientation(DisplayInfo? displayInfo = null)
        {
            // A null argument falls back to the current main display, which is how the constructor
            // call works.
            displayInfo ??= DeviceDisplay.MainDisplayInfo;
            // Landscape gives a horizontal stack; a square display (width equal to height) counts
            // as portrait.
            if (displayInfo.Value.Width > displayInfo.Value.Height)
            {
                BottomStack.Orientation = StackOrientation.Horizontal;
            }
            else
            {
                BottomStack.Orientation = StackOrientation.Vertical;
            }
        }

        public void Build()
        {
            ScoreSheet.UIAnimationDelay = AnimationDuration;

            // Binds both properties to same-named members of the BindingContext, so their changed
            // callbacks fire as the view model changes.
            this.SetBinding(SessionStartedProperty, nameof(SessionStarted));
            this.SetBinding(SettingsModelProperty, nameof(SettingsModel));
            InitializeBindings();

            AnimateHeadphones();
            AnimateRepeatHint();
            AnimatePartCompletedHint();
        }

        /// <summary>
        /// OnResume and OnAppearing activate the score sheet, while OnSleep and OnDisappearing
        /// deactivate it, so it is only active while the app runs and the view is shown.
        /// </summary>
        public void OnResume()
        {
            ScoreSheet.Activate();
        }

        public void OnSleep()
        {
            ScoreSheet.Deactivate();
        }

        public void OnAppearing()
        {
            ScoreSheet.Activate();
        }

        public void OnDisappearing()
        {
            ScoreSheet.Deactivate();
        }

        public void Destroy()
        {
            // Unhooks the tone forwarding added in the constructor before the score sheet is
            // disposed.
            RhythmGameTapArea.ToneStarted -= ScoreSheet.StartTapTone;
            ScoreSheet.Dispose();
        }

        public void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
        {
            // Replaces the whole Padding with the insets rather than adding them to any existing
            // padding.
            Padding = safeAreaInsets;
        }

        private void SetPlayTypeControlsVisibility()
        {
            // Seven element lists are handed to the helper, one per constructor argument; the
            // helper picks which to apply from the play type.
            var playTypeVisibilityHelper = new PlayTypeVisibilityHelper(
                new List<VisualElement> {StartRhythmGameButton, StartNotePickerButton},
                new List<VisualElement> {StartPlayingButton, StartNotePickerButton, TunerButton},
                new List<VisualElement> {StartPlayingButton, StartRhythmGameButton, BpmButton},
                new List<VisualElement> {StartRhythmGameButton, StartNotePickerButton},
                new List<VisualElement> {StartRhythmGameButton, StartNotePickerButton},
                new List<VisualElement> {StartRhythmGameButton, StartNotePickerButton},
                new List<VisualElement> {StartRhythmGameButton, StartNotePickerButton});
            // Reads the play type from the view model in BindingContext rather than from the
            // SettingsModel property value; if the context is some other type, visibility is left
            // unchanged.
            if (BindingContext is MainContentViewModel mainContentViewModel)
            {
                playTypeVisibilityHelper.UpdateVisibility(mainContentViewModel.SettingsModel.WelritoSessionInfo.PlayType);
            }
        }

        private void AnimateHeadphones()
        {
            var headphoneAnimation = new Animation();
            var headphoneScaleUpAtAnimation = new Animation(scale => { HeadphonesIcon.Scale = scale; }, 1.0, 1.25, Easing.SinInOut);
            var headphoneScaleDownAtAnimation = new Animation(scale => { HeadphonesIcon.Scale = scale; }, 1.25, 1.0, Easing.Linear);
            // Within each 5000 ms cycle the icon holds still for 4500 ms, scales up to 1.25 from
            // 4500 to 4750 ms, then back down by 5000 ms, repeating forever.
            headphoneAnimation.Add(0.9, 0.95, headphoneScaleUpAtAnimation);
            headphoneAnimation.Add(0.95, 1.0, headphoneScaleDownAtAnimation);
            headphoneAnimation.Commit(this, "headphoneScaleAnimation", rate: 16, length: 5000, repeat: () => true);
        }

        private void AnimateRepeatHint()
        {
            var repeatHintAnimation = new Animation();
            var repeatHintImageUpAtAnimation = new Animation(scale => { RepeatHintImage.Scale = scale; }, 1.0, 1.1, Easing.SinInOut);
            var repeatHintImageDownAtAnimation = new Animation(scale => { RepeatHintImage.Scale = scale; }, 1.1, 1.0, Easing.Linear);
            // 500 ms cycle: up to 1.1 over the first 250 ms, back to 1.0 over the next 250 ms,
            // repeating forever.
            repeatHintAnimation.Add(0.0, 0.5, repeatHintImageUpAtAnimation);
            repeatHintAnimation.Add(0.5, 1.0, repeatHintImageDownAtAnimation);
            repeatHintAnimation.Commit(this, "repeatHintScaleAnimation", rate: 16, length: 500, repeat: () => true);
        }

        private void AnimatePartCompletedHint()
        {
            var partCompletedHintAnimation = new Animation();
            var partCompletedHintImageUpAtAnimation = new Animation(scale => { PartCompletedHintImage.Scale = scale; }, 1.0, 1.1, Easing.SinInOut);
            var partCompletedHintImageDownAtAnimation = new Animation(scale => { PartCompletedHintImage.Scale = scale; }, 1.1, 1.0, Easing.Linear);
            // Same 500 ms up-and-down pulse as the repeat hint, applied to the part-completed hint
            // image.
            partCompletedHintAnimation.Add(0.0, 0.5, partCompletedHintImageUpAtAnimation);
            partCompletedHintAnimation.Add(0.5, 1.0, partCompletedHintImageDownAtAnimation);
            partCompletedHintAnimation.Commit(this, "partCompletedHintScaleAnimation", rate: 16, length: 500, repeat: () => true);
        }
        /// <summary>
        /// Runs on the main thread because it changes layout properties and runs view animations.
        /// </summary>
        private Task HOT_FIX_AnimateSessionPropertyChangedAsync() => Device.InvokeOnMainThreadAsync(async () =>
        {
            if (SessionStarted)
            {
                // All controls fade out together, and only after the fade are they collapsed, so
                // the collapse is not visible while they are still shown.
                await Task.WhenAll(_controlsToHide.Select(visualElement => visualElement.FadeTo(0.0, AnimationDuration, AnimationEasingFunction))).ConfigureAwait(true);
                foreach (var visualElement in _controlsToHide)
                {
                    // Non-Layout elements are only faded, not collapsed, since only Layout has
                    // Padding to clear and has a saved snapshot.
                    if (visualElement is Layout layout)
                    {
                        layout.HeightRequest = 0.0;
                        layout.Padding = new Thickness(0.0);
                        layout.Margin = new Thickness(0.0);
                    }
                }

                ContentWrapper.Spacing = 0.0;
            }
            else
            {
                // Sizes are restored before the fade-in, so controls reappear at full size instead
                // of growing while visible.
                ContentWrapper.Spacing = _contentWrapperSpacing;
                var controlNumber = 0;
                foreach (var visualElement in _controlsToHide)
                {
                    if (visualElement is Layout layout)
                    {
                        // The counter advances only for Layout elements, matching how snapshots
                        // were recorded: if the first and third elements are Layouts, the third
                        // gets snapshot index 1.
                        var controlIinitialHeightPaddingAndMargin = _controlsInitialHeightPaddingAndMargin.Skip(controlNumber).FirstOrDefault();
                        if (controlIinitialHeightPaddingAndMargin != null)
                        {
                            layout.HeightRequest = controlIinitialHeightPaddingAndMargin.Item1;
                            layout.Padding = controlIinitialHeightPaddingAndMargin.Item2;
                            layout.Margin = controlIinitialHeightPaddingAndMargin.Item3;
                            controlNumber++;
                        }
                    }
                }
                // Fades every element in _controlsToHide back to full opacity together, including
                // those that were not collapsed.
                await Task.WhenAll(_controlsToHide.Select(visualElement => visualElement.FadeTo(1.0, AnimationDuration, AnimationEasingFunction))).ConfigureAwait(true);
            } 
        });
    }
}

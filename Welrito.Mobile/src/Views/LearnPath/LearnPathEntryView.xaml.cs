/*
 * Shows one entry of a learning path as a card whose colours, check mark and play or locked button
 * follow one of four states read from a LearnPathEntryViewModel. CheckViewState picks the state
 * from the model's flags, and ChangeViewState applies it on the main thread, remembering the last
 * state so that repeated requests are dropped. The constructor builds three commands and uses
 * OneWayToSource bindings to hand them to the binding context, so the model can trigger the
 * completion animation, the scale-up for the current entry or a plain re-check.
 * OnBindingContextChanged applies the state and fills the image and labels each time a new model
 * arrives.
 */
using System;
using System.Threading.Tasks;
using NLog;
using Welrito.Mobile.Audio.SoundPlayer;
using Welrito.Mobile.CustomControls;
using Welrito.Mobile.Extensions;
using Welrito.Mobile.Resources;
using Welrito.Mobile.ViewModels.LearnPath;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;


namespace Welrito.Mobile.Views.LearnPath
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LearnPathEntryView
    {
        /// <summary>
        /// Locked, Playable and Completed all use the same pale card colours. They differ only in
        /// the check image and in the buttons that CheckButtonState picks.
        /// </summary>
        private enum LearnPathEntryViewState
        {
            Locked,
            Current,
            Completed,
            Playable
        }

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Nullable so that the first ChangeViewState call always goes through. It is set before
        /// the UI update is posted, so a second request for the same state is dropped even if the
        /// first update has not run yet.
        /// </summary>
        private LearnPathEntryViewState? _currentState;
        private readonly View[] _lockedViews;
        /// <summary>
        /// These labels are recoloured together in every state: white when Current, and the
        /// Martinique colour otherwise.
        /// </summary>
        private readonly Label[] _allLabels;

        /// <summary>
        /// With OneWayToSource this view is the source. The command set in the constructor is
        /// written into the bound property of the binding context, and nothing is read back from
        /// it.
        /// </summary>
        public static readonly BindableProperty CompletedLearnPathAnimationCommandProperty = BindableProperty.Create(
            nameof(CompletedLearnPathAnimationCommand),
            typeof(AsyncCommand<LearnPathAnimationCommandParameter>),
            typeof(LearnPathEntryView),
            defaultBindingMode: BindingMode.OneWayToSource);

        public static readonly BindableProperty CurrentLearnPathAnimationCommandProperty = BindableProperty.Create(
            nameof(CurrentLearnPathAnimationCommand),
            typeof(AsyncCommand),
            typeof(LearnPathEntryView),
            defaultBindingMode: BindingMode.OneWayToSource);

        public static readonly BindableProperty CheckViewStateCommandProperty = BindableProperty.Create(
            nameof(CheckViewStateCommand),
            typeof(AsyncCommand<LearnPathEntryViewModel>),
            typeof(LearnPathEntryView),
            defaultBindingMode: BindingMode.OneWayToSource);

        /// <summary>
        ///     That is used to play LearnPathEntryView animations for case when view is completed and then becomes current.
        /// </summary>
        public AsyncCommand<LearnPathAnimationCommandParameter> CompletedLearnPathAnimationCommand
        {
            get => (AsyncCommand<LearnPathAnimationCommandParameter>)GetValue(CompletedLearnPathAnimationCommandProperty);
            // The setter is private, so only the constructor assigns the command; the binding then
            // passes it on to the context.
            private set => SetValue(CompletedLearnPathAnimationCommandProperty, value);
        }

        /// <summary>
        ///     That is used to play LearnPathEntryView animations for case when view is playable and then becomes current (for
        ///     example, at first element).
        /// </summary>
        public AsyncCommand CurrentLearnPathAnimationCommand
        {
            get => (AsyncCommand)GetValue(CurrentLearnPathAnimationCommandProperty);
            private set => SetValue(CurrentLearnPathAnimationCommandProperty, value);
        }

        /// <summary>
        ///     That is used to play LearnPathEntryView animations that are independent from LearnPathPage animations flow at the
        ///     moment of the setting BindingContext.
        /// </summary>
        public AsyncCommand<LearnPathEntryViewModel> CheckViewStateCommand
        {
            get => (AsyncCommand<LearnPathEntryViewModel>)GetValue(CheckViewStateCommandProperty);
            private set => SetValue(CheckViewStateCommandProperty, value);
        }


        /// <summary>
        /// When isHorizontal is false, 15 units of padding are added on the left and right, and
        /// none on the top or bottom.
        /// </summary>
        public LearnPathEntryView(bool isHorizontal)
        {
            InitializeComponent();

            _allLabels = new[] { LessonIndexLabel, TitleLabel, DescriptionLabel };
            _lockedViews = new View[] { Image, LessonIndexLabel, TitleLabel, DescriptionLabel };

            // Resolved once and captured by the completion animation, which uses it both to
            // activate the audio session and to play the sound.
            var appSoundPlayer = App.ResolvePrismService<IAppSoundPlayer>();

            if (!isHorizontal)
            {
                Padding = new Thickness(15.0, 0.0);
            }

            // The TaskCompletionSource links the callback-based Animation.Commit to await. Because
            // of it, the command's task finishes only when the 500 ms animation has finished or
            // been cancelled, not as soon as it starts.
            CompletedLearnPathAnimationCommand = new AsyncCommand<LearnPathAnimationCommandParameter>(async parameter =>
            {
                var taskCompletionSource = new TaskCompletionSource<bool>();

                await MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    PlayButton.IsVisible = false;
                    LockedButton.IsVisible = false;
                    CheckImage.IsVisible = true;

                    var checkAnimations = new Animation();
                    // First half, 0 to 250 ms: the check grows from scale 0 to 1, and the sound
                    // plays when that half finishes. Second half, 250 to 500 ms: it shrinks to
                    // 0.75, the same scale the Completed state sets directly.
                    checkAnimations.Add(
                        0.0,
                        0.5,
                        new Animation(v => CheckImage.Scale = v, 0.0, 1.0, null, () => appSoundPlayer.PlayAsync("entry_completed", true)));
                    checkAnimations.Add(0.5, 1.0, new Animation(v => CheckImage.Scale = v, 1.0, 0.75));
                    try
                    {
                        // The audio session is activated before the animation starts, so the sound
                        // at the halfway point can play. ConfigureAwait(true) keeps the code that
                        // follows on the UI context.
                        await appSoundPlayer.ActivateAudioSessionAsync().ConfigureAwait(true);
                        // 16 ms per frame over 500 ms gives about 31 frames. The finished
                        // callback's bool says whether the animation was cancelled, and it becomes
                        // the task's result.
                        checkAnimations.Commit(this, "CheckAnimations", 16, 500, null, (v, c) => taskCompletionSource.SetResult(c));

                        // Applies the model's flags again while the animation runs, so the card's
                        // colours and buttons catch up with the model's new state.
                        CheckViewState(BindingContext as LearnPathEntryViewModel);
                        await taskCompletionSource.Task.ConfigureAwait(true);
                    }
                    catch (Exception ex)
                    {
                        // A failure in the audio session or the animation is only logged. The
                        // command's task still completes normally.
                        Logger.Error(ex, "Failed to play animation on LearnPathEntryView");
                    }
                }).ConfigureAwait(true);
            });


            // Switches the card to the Current look, then scales the whole view to 1.1. The
            // scaling runs even if ChangeViewState ignored the request because the card was
            // already Current.
            CurrentLearnPathAnimationCommand = new AsyncCommand(async () =>
            {
                ChangeViewState(LearnPathEntryViewState.Current);
                await this.ScaleToAsync(1.1, "CurrentLearnPathAnimation").ConfigureAwait(true);
            });

            // Synchronous wrapper around CheckViewState. A null model does nothing.
            CheckViewStateCommand = new AsyncCommand<LearnPathEntryViewModel>(viewModel =>
            {
                CheckViewState(viewModel);

                return Task.CompletedTask;
            });

            // Each binding path uses the same name as the command, so each command lands in the
            // property with that name on the binding context. The commands are assigned above, so
            // a value exists to push.
            this.SetBinding(CompletedLearnPathAnimationCommandProperty, nameof(CompletedLearnPathAnimationCommand));
            this.SetBinding(CurrentLearnPathAnimationCommandProperty, nameof(CurrentLearnPathAnimationCommand));
            this.SetBinding(CheckViewStateCommandProperty, nameof(CheckViewStateCommand));
        }


        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // A null context, or one of any other type, is ignored. The previous labels and image
            // stay as they were.
            if (!(BindingContext is LearnPathEntryViewModel viewModel))
            {
                return;
            }

            CheckViewState(viewModel);

            // A blank URL keeps the previous image. A non-blank string that is not an absolute URI
            // makes the Uri constructor throw.
            if (!string.IsNullOrWhiteSpace(viewModel.ImageUrl))
            {
                Image.Source = ImageSource.FromUri(new Uri(viewModel.ImageUrl));
            }

            LessonIndexLabel.Text = viewModel.LessonIndexDescription;
            TitleLabel.Text = viewModel.Title;
            DescriptionLabel.Text = viewModel.Description;
        }

        /// <summary>
        /// The checks run in priority order. A model that is both completed and locked shows
        /// Completed; one that is current and locked shows Current.
        /// </summary>
        private void CheckViewState(LearnPathEntryViewModel viewModel)
        {
            if (viewModel == null)
            {
                return;
            }

            if (viewModel.IsCompleted)
            {
                ChangeViewState(LearnPathEntryViewState.Completed);
            }
            else if (viewModel.IsCurrent)
            {
                ChangeViewState(LearnPathEntryViewState.Current);
            }
            else if (viewModel.IsLocked)
            {
                ChangeViewState(LearnPathEntryViewState.Locked);
            }
            else
            {
                ChangeViewState(LearnPathEntryViewState.Playable);
            }
        }

        private void ChangeViewState(LearnPathEntryViewState learnPathEntryViewState)
        {
            // Nothing changes unless the binding context is a LearnPathEntryViewModel and the
            // state differs from the last one applied.
            if (learnPathEntryViewState == _currentState || !(BindingContext is LearnPathEntryViewModel viewModel))
            {
                return;
            }

            _currentState = learnPathEntryViewState;

            // The visual changes are posted to the main thread because the commands can be invoked
            // from other threads. The view model is the one captured when the call was made.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                switch (learnPathEntryViewState)
                {
                    case LearnPathEntryViewState.Locked:
                        CheckImage.IsVisible = false;
                        CheckImage.Scale = 0.0;
                        // Locked and Playable set identical visuals. Only CheckButtonState tells
                        // them apart on screen.
                        _allLabels.ForEach(x => x.TextColor = ColorLoader.ColorMartinique.FormsColor);
                        ImageContainer.BackgroundColor = ColorLoader.ColorWhisper.FormsColor;
                        ContainerFrame.Background = new LinearGradientBrush(
                            new GradientStopCollection { new GradientStop(ColorLoader.ColorWhisperWhite.FormsColor, 0.0f), new GradientStop(ColorLoader.ColorWhisperWhite.FormsColor, 1.0f) },
                            new Point(0.0, 0.0),
                            new Point(0.0, 1.0));
                        break;

                    case LearnPathEntryViewState.Playable:
                        CheckImage.IsVisible = false;
                        CheckImage.Scale = 0.0;
                        _allLabels.ForEach(x => x.TextColor = ColorLoader.ColorMartinique.FormsColor);
                        ImageContainer.BackgroundColor = ColorLoader.ColorWhisper.FormsColor;
                        ContainerFrame.Background = new LinearGradientBrush(
                            new GradientStopCollection { new GradientStop(ColorLoader.ColorWhisperWhite.FormsColor, 0.0f), new GradientStop(ColorLoader.ColorWhisperWhite.FormsColor, 1.0f) },
                            new Point(0.0, 0.0),
                            new Point(0.0, 1.0));
                        break;

                    case LearnPathEntryViewState.Current:
                        CheckImage.IsVisible = false;
                        CheckImage.Scale = 0.0;
                        _allLabels.ForEach(x => x.TextColor = Color.White);
                        ImageContainer.BackgroundColor = Color.FromHex("#9264EE");
                        // The gradient runs from top (0,0) to bottom (0,1), from violet to purple,
                        // behind white text and a solid violet image background.
                        ContainerFrame.Background = new LinearGradientBrush(
                            new GradientStopCollection { new GradientStop(ColorLoader.ColorViolet.FormsColor, 0.0f), new GradientStop(ColorLoader.ColorPurple.FormsColor, 1.0f) },
                            new Point(0.0, 0.0),
                            new Point(0.0, 1.0));
                        break;

                    case LearnPathEntryViewState.Completed:
                        CheckImage.IsVisible = true;
                        // 0.75 matches the end scale of the completion animation, so a check shown
                        // without animation looks the same.
                        CheckImage.Scale = 0.75;
                        _allLabels.ForEach(x => x.TextColor = ColorLoader.ColorMartinique.FormsColor);
                        ImageContainer.BackgroundColor = ColorLoader.ColorWhisper.FormsColor;
                        ContainerFrame.Background = new LinearGradientBrush(
                            new GradientStopCollection { new GradientStop(ColorLoader.ColorWhisperWhite.FormsColor, 0.0f), new GradientStop(ColorLoader.ColorWhisperWhite.FormsColor, 1.0f) },
                            new Point(0.0, 0.0),
                            new Point(0.0, 1.0));
                        break;
                }

                CheckButtonState(learnPathEntryViewState, viewModel);
            });
        }

        /// <summary>
        /// Completed hides both buttons. Otherwise the button depends only on viewModel.IsLocked
        /// and not on the state. For example, a Current entry whose model is also locked shows the
        /// locked button.
        /// </summary>
        private void CheckButtonState(LearnPathEntryViewState viewState, LearnPathEntryViewModel viewModel)
        {
            if (viewState == LearnPathEntryViewState.Completed)
            {
                PlayButton.IsVisible = false;
                LockedButton.IsVisible = false;
            }
            else
            {
                if (viewModel.IsLocked)
                {
                    PlayButton.IsVisible = false;
                    LockedButton.IsVisible = true;
                }
                else
                {
                    PlayButton.IsVisible = true;
                    LockedButton.IsVisible = false;
                }
            }
        }
    }
}

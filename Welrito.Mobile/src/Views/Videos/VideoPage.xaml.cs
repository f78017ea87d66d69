/*
 * Hosts a video player view and keeps its play state, control buttons and three overlays (neutral,
 * menu and finished) in step. ChangeVideoState is the one place that moves between Playing, Paused
 * and Ended. It swaps the play and pause buttons and calls ShowMenuOverlay, which crossfades the
 * overlays under a single named animation. State reported by the player comes in through
 * VideoViewOnPropertyChanged, while buttons and overlay taps (single tap toggles the menu, double
 * tap seeks) call the same transition and seek helpers. App sleep and resume pause and later
 * restart playback. SafeDestroy releases the player and sets VideoView to null, which is why most
 * paths check it first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using NLog;
using Prism.Commands;
using Prism.Navigation;
using Welrito.Mobile.Api.DeviceOrientationService;
using Welrito.Mobile.Helper;
using Welrito.Mobile.TaltatraVideoPlayer;
using Welrito.Mobile.ViewModels.Videos;
using Welrito.Mobile.Views.Base;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Videos
{
    public partial class VideoPage : PrismPageBase, IInitialize
    {
        /// <summary>
        /// Shared by every overlay animation, so AbortAnimation can cancel a running crossfade
        /// before another one starts and the two never write the same opacities at once.
        /// </summary>
        private const string OverlayAnimationName = "OverlayAnimation";
        /// <summary>
        /// Total length in milliseconds passed to Commit. Sub-animations added over the fraction 0
        /// to 0.5 therefore finish after 250 ms.
        /// </summary>
        private const uint OverlayAnimationLength = 500;
        /// <summary>
        /// Window in which further taps count as a double tap. HandleTap's timer fires once after
        /// this delay.
        /// </summary>
        private const int DelayForSecondTouchInMs = 200;
        /// <summary>
        /// Step for the forward and backward seeks. BackButton also uses it as the threshold:
        /// within the first 5 seconds it goes to the previous video instead of restarting.
        /// </summary>
        private const int ForwardBackwardInSecond = 5;
        private readonly IDeviceOrientationService _deviceOrientationService;

        /// <summary>
        /// Filled from the navigation parameters in Initialize and used only as a tracking
        /// property.
        /// </summary>
        private Guid? _videoId;
        /// <summary>
        /// Taps counted in the current double-tap window. The timer callback in HandleTap resets it
        /// to 0.
        /// </summary>
        private int _touchCount;
        /// <summary>
        /// Set by SafeOnSleep when the video was playing, then consumed and cleared by
        /// SafeOnResume.
        /// </summary>
        private bool _replayOnAppResume;
        /// <summary>
        /// True while the menu overlay is the active one, false while the neutral one is.
        /// ShowMenuOverlay compares it with the requested mode to skip redundant animations.
        /// </summary>
        private bool _isInMenuOverlay;
        /// <summary>
        /// While true, IsVideoStateValid fails, so play, pause, back and seek gestures do nothing.
        /// It is cleared by the Playing transition, Replay and Continue.
        /// </summary>
        private bool _isInEndedState;
        /// <summary>
        /// Last raw size handled by OnSizeAllocated, used to skip repeated layout passes for the
        /// same size.
        /// </summary>
        private double _previousWidth;
        private double _previousHeight;
        /// <summary>
        /// Vertical margin applied above and below the container on tablets. OnSizeAllocated
        /// subtracts it twice from the height.
        /// </summary>
        private const int TabletMargin = 24;

        /// <summary>
        /// Starts as Playing, so a request to play is ignored by ChangeVideoState's equality check
        /// until the state has moved elsewhere.
        /// </summary>
        private VideoPlayState _currentState = VideoPlayState.Playing;

        /// <summary>
        /// Captured once in OnBindingContextChanged. A later binding context does not replace it.
        /// </summary>
        private VideoPageViewModel? _viewModel;

        /// <summary>
        /// Set to a command running SafeDestroy in the constructor and bound to the same-named path
        /// on the binding context.
        /// </summary>
        public ICommand? DisposeVideoViewCommand
        {
            set => SetValue(DisposeVideoViewCommandProperty, value);
            get => (ICommand)GetValue(DisposeVideoViewCommandProperty);
        }

        /// <summary>
        /// Subscribes to player property changes first, then returns early on any idiom other than
        /// tablet, so the margin and centering below apply to tablets only.
        /// </summary>
        public VideoPage(IDeviceOrientationService deviceOrientationService)
            : base(LogManager.GetCurrentClassLogger())
        {
            InitializeComponent();
            _deviceOrientationService = deviceOrientationService;
            VideoView.PropertyChanged += VideoViewOnPropertyChanged;

            DisposeVideoViewCommand = new Command(SafeDestroy);
            this.SetBinding(DisposeVideoViewCommandProperty, nameof(DisposeVideoViewCommand));

            if (Device.Idiom != TargetIdiom.Tablet)
            {
                return;
            }

            Container.Margin = new Thickness(0, TabletMargin);
            Container.HorizontalOptions = LayoutOptions.Center;
        }

        /// <summary>
        /// A missing id only logs a warning. The page keeps working because the id feeds tracking
        /// alone.
        /// </summary>
        public void Initialize(INavigationParameters parameters)
        {
            if (!parameters.TryGetValue("VideoIdParamKey",
                out _videoId))
            {
                Logger.Warn("Can't get VideoIdParamKey");
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The null check makes button setup run once, so commands are not rebuilt when the
            // binding context changes again.
            if (BindingContext is VideoPageViewModel viewModel && _viewModel == null)
            {
                _viewModel = viewModel;
                SetupButtons();
            }
        }

        /// <summary>
        /// Sizes the container to the largest 9:16 (width to height) box that fits. On a 360x800
        /// phone, 16/9 × 360 = 640 ≤ 800, giving 360x640. At 600x800, 1066.7 &gt; 800, so the width
        /// becomes 9/16 × 800 = 450, giving 450x800.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // Returns when either dimension is below 1, or within 1 of the last handled value.
            // Because the conditions are joined with OR, a size where only one dimension changed
            // is not laid out again.
            if (width < 1 ||
                height < 1 ||
                Math.Abs(width - _previousWidth) < 1 ||
                Math.Abs(height - _previousHeight) < 1)
            {
                return;
            }

            var newWidth = width;
            var newHeight = height;

            if (Device.Idiom == TargetIdiom.Tablet)
            {
                // The tablet margin sits above and below the container, so both are removed from
                // the height available to the box.
                newHeight = height - (TabletMargin * 2);
            }

            var widthToBeUsed = newWidth;
            // Height a 9:16 box would need if it filled the whole width.
            var heightLandscape = 16 / 9d * newWidth;
            var heightToBeUsed = newHeight;
            var widthPortrait = 9 / 16d * newHeight;

            if (heightLandscape <= newHeight)
            {
                Container.WidthRequest = widthToBeUsed;
                Container.HeightRequest = heightLandscape;
            }
            else
            {
                Container.WidthRequest = widthPortrait;
                Container.HeightRequest = heightToBeUsed;
            }

            // The raw sizes are stored, not the tablet-adjusted ones, so the next comparison uses
            // the same basis as the incoming arguments.
            _previousHeight = height;
            _previousWidth = width;
        }

        protected override void SafeOnAppearing()
        {
            base.SafeOnAppearing();

            // Phones are locked to portrait while the page is visible. SafeOnDisappearing unlocks
            // for every idiom.
            if (Device.Idiom == TargetIdiom.Phone)
            {
                _deviceOrientationService.LockOrientation(DisplayOrientation.Portrait);
            }
        }

        protected override void SafeOnDisappearing()
        {
            base.SafeOnDisappearing();
            _deviceOrientationService.UnlockOrientation();
        }

        /// <summary>
        /// Also reached through DisposeVideoViewCommand. A second call returns at the null check.
        /// </summary>
        protected override void SafeDestroy()
        {
            base.SafeDestroy();


            if (VideoView == null)
            {
                return;
            }

            // Unsubscribes before stopping and disposing, so no property change from the dying
            // player reaches ChangeVideoState.
            VideoView.PropertyChanged -= VideoViewOnPropertyChanged;
            VideoView.Stop();
            VideoView.Dispose();
            VideoView = null!;
        }

        protected override void SafeOnResume()
        {
            base.SafeOnResume();

            // Playback restarts only if SafeOnSleep saw Playing. The flag is cleared either way,
            // so a second resume does not replay.
            if (_replayOnAppResume)
            {
                ChangeVideoState(VideoPlayState.Playing);
            }

            _replayOnAppResume = false;
        }

        protected override void SafeOnSleep()
        {
            base.SafeOnSleep();

            // From Ended, this call still moves the page to Paused, because ChangeVideoState skips
            // only when the new state equals the current one.
            if (_currentState == VideoPlayState.Playing)
            {
                _replayOnAppResume = true;
            }

            ChangeVideoState(VideoPlayState.Paused);
        }

        /// <summary>
        /// Central transition. It does nothing once the player is destroyed or when the state is
        /// unchanged. The state is assigned before the switch so ShowMenuOverlay already sees the
        /// new value. Any enum value outside the three handled ones throws.
        /// </summary>
        private void ChangeVideoState(VideoPlayState videoState)
        {
            if (VideoView == null || _currentState == videoState)
            {
                return;
            }

            _currentState = videoState;

            switch (_currentState)
            {
                case VideoPlayState.Playing:
                    // Clearing the ended flag re-enables the controls guarded by
                    // IsVideoStateValid. ShowMenuOverlay(false) then fades to the neutral overlay.
                    _isInEndedState = false;
                    VideoView.Play();
                    PlayButton.IsVisible = false;
                    PauseButton.IsVisible = true;

                    ShowMenuOverlay(false);

                    break;
                case VideoPlayState.Paused:
                    VideoView.Pause();
                    PlayButton.IsVisible = true;
                    PauseButton.IsVisible = false;

                    // Pausing brings up the menu overlay with the play button shown.
                    ShowMenuOverlay(true);

                    break;
                case VideoPlayState.Ended:
                    _isInEndedState = true;
                    // With auto-continue on, the view model starts the next video and the returned
                    // task is not awaited here. Otherwise the page crossfades to the finished
                    // overlay.
                    if (VideoView.IsAutoContinue && _viewModel != null)
                    {
                        _viewModel.PlayNextVideoAsync();
                    }
                    else
                    {
                        FinishedOverlay.IsVisible = true;

                        // Cancels any menu or neutral crossfade still running so it cannot fight
                        // this one over opacity.
                        this.AbortAnimation(OverlayAnimationName);

                        var overlay1Animation = new Animation(
                            x => NeutralOverlay.Opacity = x,
                            NeutralOverlay.Opacity,
                            0,
                            Easing.Linear,
                            () => NeutralOverlay.IsVisible = false);

                        var overlay2Animation = new Animation(
                            x => MenuOverlay.Opacity = x,
                            MenuOverlay.Opacity,
                            0,
                            Easing.Linear,
                            () => MenuOverlay.IsVisible = false);

                        var overlay3Animation = new Animation(
                            x => FinishedOverlay.Opacity = x,
                            FinishedOverlay.Opacity,
                            1,
                            Easing.Linear,
                            () => FinishedOverlay.IsVisible = true);

                        // Neutral and menu fade out over the first half (250 ms of 500) while the
                        // finished overlay fades in over the whole run.
                        var overlayAnimation = new Animation();
                        overlayAnimation.Add(0, 0.5, overlay1Animation);
                        overlayAnimation.Add(0, 0.5, overlay2Animation);
                        overlayAnimation.Add(0, 1, overlay3Animation);

                        // Runs with a 16 ms frame step. The finished callback writes the end
                        // values explicitly and sets _isInMenuOverlay to true, so a later
                        // ShowMenuOverlay(true) is skipped and ShowMenuOverlay(false) fades to
                        // neutral.
                        overlayAnimation.Commit(this, OverlayAnimationName, 16, OverlayAnimationLength, Easing.Linear,
                            (_, _) =>
                            {
                                FinishedOverlay.Opacity = 1;
                                FinishedOverlay.IsVisible = true;
                                NeutralOverlay.Opacity = 0;
                                NeutralOverlay.IsVisible = false;
                                MenuOverlay.Opacity = 0;
                                MenuOverlay.IsVisible = false;
                                _isInMenuOverlay = true;
                            });
                    }

                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Each command wraps its own body in try/catch and only logs failures, so one failing tap
        /// does not break the others. The outer catch covers building the commands and reports
        /// through the view model, whose callback goes back.
        /// </summary>
        private void SetupButtons()
        {
            try
            {
                PlayButton.Command = new DelegateCommand(() =>
                {
                    try
                    {
                        // The tap is tracked before the validity check, so taps ignored in the
                        // ended state are still recorded.
                        TrackVideoPage("PlayButtonTapped");
                        if (!IsVideoStateValid())
                        {
                            return;
                        }

                        ChangeVideoState(VideoPlayState.Playing);
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex, $"error when executing {nameof(PlayButton)}");
                    }
                });

                PauseButton.Command = new DelegateCommand(() =>
                {
                    try
                    {
                        TrackVideoPage("PauseButtonTapped");
                        if (!IsVideoStateValid())
                        {
                            return;
                        }

                        ChangeVideoState(VideoPlayState.Paused);
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex, $"error when executing {nameof(PauseButton)}");
                    }
                });


                // Rewinds first. When the view model reports an index above 0 and the position is
                // at most 5 seconds, it moves to the previous video; otherwise it replays the
                // current one. At index 2 and 3 s it goes to the previous video; at 7 s it
                // restarts. A null view model makes the lifted comparison false.
                BackButton.Command = new AsyncCommand(async () =>
                {
                    try
                    {
                        TrackVideoPage("BackButtonTapped");
                        if (!IsVideoStateValid())
                        {
                            return;
                        }

                        ShowMenuOverlay(false);

                        if (_viewModel?.CurrentVideoIndex > 0 && VideoView.VideoPosition <= TimeSpan.FromSeconds(ForwardBackwardInSecond))
                        {
                            // ConfigureAwait(true) resumes on the captured context, which the
                            // following view and state calls rely on.
                            await VideoView.SeekToAsync(TimeSpan.Zero).ConfigureAwait(true);
                            _viewModel.PlayPreviousVideo();
                        }
                        else
                        {
                            await VideoView.SeekToAsync(TimeSpan.Zero).ConfigureAwait(true);
                            ChangeVideoState(VideoPlayState.Playing);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex, $"error when executing {nameof(BackButton)}");
                    }
                });

                // Sets the ended flag at once so gestures are blocked during the seek. Without a
                // known duration it restores the flag from the actual state and stops.
                NextButton.Command = new AsyncCommand(async () =>
                {
                    try
                    {
                        _isInEndedState = true;
                        TrackVideoPage("NextButtonTapped");
                        if (VideoView?.VideoDuration == null)
                        {
                            _isInEndedState = _currentState == VideoPlayState.Ended;
                            return;
                        }

                        // On Android it seeks to 1 ms before the end and plays, leaving the player
                        // to run out the final millisecond. Elsewhere it seeks to the exact end
                        // and marks Ended directly.
                        if (Device.RuntimePlatform == "Android")
                        {
                            await VideoView.SeekToAsync(
                                (TimeSpan)VideoView.VideoDuration -
                                TimeSpan.FromMilliseconds(1)).ConfigureAwait(true);
                            ChangeVideoState(VideoPlayState.Playing);
                        }
                        else
                        {
                            await VideoView.SeekToAsync((TimeSpan)VideoView.VideoDuration)
                                .ConfigureAwait(true);
                            ChangeVideoState(VideoPlayState.Ended);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex, $"error when executing {nameof(NextButton)}");
                    }
                });

                // Closing is left to the view model's GoBackCommand. A null view model makes the
                // tap a tracked no-op.
                CloseButton.Command = new DelegateCommand(() =>
                {
                    try
                    {
                        TrackVideoPage("CloseButtonTapped");

                        if (_viewModel == null)
                        {
                            return;
                        }

                        _viewModel.GoBackCommand.Execute(null);
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex, $"error when executing {nameof(CloseButton)}");
                    }
                });

                // The backward and forward buttons share the skip logic of the double-tap
                // gestures, including their validity checks.
                BackwardButton.Command = new DelegateCommand(() =>
                {
                    try
                    {
                        TrackVideoPage("BackwardButtonTapped");
                        GoBackward();
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex, $"error when executing {nameof(BackwardButton)}");
                    }
                });

                ForwardButton.Command = new DelegateCommand(() =>
                {
                    try
                    {
                        TrackVideoPage("ForwardButtonTapped");
                        GoForward();
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex, $"error when executing {nameof(ForwardButton)}");
                    }
                });

                ReplayButton.Command = new AsyncCommand(async () =>
                {
                    try
                    {
                        // The ended flag is cleared before the validity check, so replay works
                        // after the video ended. It then rewinds to zero and plays.
                        _isInEndedState = false;
                        TrackVideoPage("ReplayButtonTapped");
                        if (!IsVideoStateValid())
                        {
                            return;
                        }

                        await VideoView.SeekToAsync(TimeSpan.Zero).ConfigureAwait(true);

                        ChangeVideoState(VideoPlayState.Playing);
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex, $"error when executing {nameof(ReplayButton)}");
                    }
                });

                ContinueButton.Command = new AsyncCommand(async () =>
                {
                    try
                    {
                        // Clears the ended flag so the check passes, then lets the view model
                        // start the next video. Nothing after the await touches the views, so
                        // ConfigureAwait(false) is used.
                        _isInEndedState = false;
                        TrackVideoPage("ContinueButtonTapped");
                        if (!IsVideoStateValid())
                        {
                            return;
                        }

                        if (_viewModel != null)
                        {
                            await _viewModel.PlayNextVideoAsync().ConfigureAwait(false);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex, $"error when executing {nameof(ContinueButton)}");
                    }
                });
            }
            catch (Exception e)
            {
                _viewModel?.HandleError(
                    "ApplicationAnUnexpectedErrorOccuredMessage".Localize(),
                    $"Error when setup button",
                    e,
                    () => _viewModel.GoBackCommand.Execute(null));
            }

        }

        /// <summary>
        /// Only changes to the player's VideoPlayState that carry a value are forwarded, so
        /// player-driven and button-driven transitions share ChangeVideoState.
        /// </summary>
        private void VideoViewOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (VideoView == null)
            {
                return;
            }

            if (e.PropertyName != TaltatraVideoView.VideoPlayStateProperty.PropertyName ||
                !VideoView.VideoPlayState.HasValue)
            {
                return;
            }

            ChangeVideoState(VideoView.VideoPlayState.Value);
        }

        /// <summary>
        /// Sends an empty string when no id was passed and part 0 when there is no view model.
        /// </summary>
        private void TrackVideoPage(string eventName)
        {
            var properties = new Dictionary<string, object>
            {
                {"LessonEntryId", _videoId?.ToString() ?? ""},
                {"Part", _viewModel?.CurrentVideoIndex ?? 0},
            };

            Track(properties, eventName);
        }

        /// <summary>
        /// Crossfades to the menu overlay (true) or the neutral one (false). It is skipped when
        /// already in that mode, or while Ended, where the finished overlay owns the screen. The
        /// finished overlay is faded out over the first half in every case.
        /// </summary>
        private void ShowMenuOverlay(bool showMenuOverlay)
        {
            if (_isInMenuOverlay == showMenuOverlay || _currentState == VideoPlayState.Ended)
            {
                return;
            }

            this.AbortAnimation(OverlayAnimationName);

            var overlay3Animation = new Animation(
                x => FinishedOverlay.Opacity = x,
                FinishedOverlay.Opacity,
                0,
                Easing.Linear,
                () =>
                {
                    FinishedOverlay.Opacity = 0;
                    FinishedOverlay.IsVisible = false;
                });

            var sixAnimation = new Animation();
            sixAnimation.Add(0, 0.5, overlay3Animation);
            var overlayAnimation = sixAnimation;

            // After the early return, _isInMenuOverlay is the opposite of the request, so this
            // branch shows the menu. The target overlay is made visible before fading in, and the
            // outgoing one is hidden in its finished callback.
            if (!_isInMenuOverlay)
            {
                MenuOverlay.IsVisible = true;
                overlayAnimation.Add(0, 0.5,
                    new Animation(
                        x => NeutralOverlay.Opacity = x,
                        NeutralOverlay.Opacity,
                        0,
                        Easing.Linear,
                        () =>
                        {
                            NeutralOverlay.Opacity = 0;
                            NeutralOverlay.IsVisible = false;
                        }));

                overlayAnimation.Add(0, 1,
                    new Animation(
                        x => MenuOverlay.Opacity = x,
                        MenuOverlay.Opacity,
                        1,
                        Easing.Linear,
                        () =>
                        {
                            MenuOverlay.Opacity = 1;
                            MenuOverlay.IsVisible = true;
                        }));
            }
            else
            {
                NeutralOverlay.IsVisible = true;

                overlayAnimation.Add(0, 0.5,
                    new Animation(
                        x => MenuOverlay.Opacity = x,
                        MenuOverlay.Opacity,
                        0,
                        Easing.Linear,
                        () =>
                        {
                            MenuOverlay.Opacity = 0;
                            MenuOverlay.IsVisible = false;
                        }));
                overlayAnimation.Add(0, 1,
                    new Animation(
                        x => NeutralOverlay.Opacity = x,
                        NeutralOverlay.Opacity,
                        1,
                        Easing.Linear,
                        () =>
                        {
                            NeutralOverlay.Opacity = 1;
                            NeutralOverlay.IsVisible = true;
                        }));
            }

            overlayAnimation.Commit(this, OverlayAnimationName, 16, OverlayAnimationLength, Easing.Linear);
            // Updated right after Commit, not on completion, so a quick second call compares
            // against the newly requested mode.
            _isInMenuOverlay = showMenuOverlay;
        }

        private void MenuOverlayLeftTapped(object sender, EventArgs e)
        {
            // A single tap on the menu overlay hides it; a single tap on the neutral overlay shows
            // it. Left halves seek backward and right halves forward on double tap.
            HandleTap("LeftMenuOverlayDoubleTapped", false, GoBackward);
        }

        private void MenuOverlayRightTapped(object sender, EventArgs e)
        {
            HandleTap("RightMenuOverlayDoubleTapped", false, GoForward);
        }

        private void NeutralOverlayLeftTapped(object sender, EventArgs e)
        {
            HandleTap("LeftMenuOverlayDoubleTapped", true, GoBackward);
        }

        private void NeutralOverlayRightTapped(object sender, EventArgs e)
        {
            HandleTap("RightMenuOverlayDoubleTapped", true, GoForward);
        }

        /// <summary>
        /// The first tap starts a one-shot 200 ms timer, and returning false stops it repeating.
        /// Later taps in the window only raise the count. At firing, a count above 1 runs the
        /// double-tap action, otherwise the overlay toggles. Two taps 100 ms apart seek once, and
        /// three taps still seek once.
        /// </summary>
        private void HandleTap(string trackContext, bool showMenu, Action doubleTapMethod)
        {
            if (_touchCount < 1)
            {
                Device.StartTimer(TimeSpan.FromMilliseconds(DelayForSecondTouchInMs), () =>
                {
                    if (_touchCount > 1)
                    {
                        TrackVideoPage(trackContext);
                        doubleTapMethod();
                    }
                    else
                    {
                        ShowMenuOverlay(showMenu);
                    }

                    _touchCount = 0;

                    return false;
                });
            }

            _touchCount++;
        }

        /// <summary>
        /// Jumps 5 seconds ahead, or to the end when that would pass the duration. At 58 s of 60 s,
        /// 63 &gt; 60 seeks to 60 and marks Ended. At 10 s it seeks to 15. The end seek is not
        /// awaited.
        /// </summary>
        private void GoForward()
        {
            if (!IsVideoStateValid())
            {
                return;
            }

            if (VideoView.VideoPosition == null || VideoView.VideoDuration == null)
            {
                return;
            }

            var expectedPosition = (TimeSpan)VideoView.VideoPosition + TimeSpan.FromSeconds(ForwardBackwardInSecond);
            if (expectedPosition > VideoView.VideoDuration)
            {
                VideoView.SeekToAsync((TimeSpan)VideoView.VideoDuration);
                ChangeVideoState(VideoPlayState.Ended);

                return;
            }


            SeekTo(expectedPosition);
        }

        /// <summary>
        /// Jumps 5 seconds back, clamped at zero. From 3 s it seeks to 0, from 12 s to 7.
        /// </summary>
        private void GoBackward()
        {
            if (!IsVideoStateValid())
            {
                return;
            }

            if (VideoView?.VideoPosition == null) return;

            var expectedPosition = (TimeSpan)VideoView.VideoPosition - TimeSpan.FromSeconds(ForwardBackwardInSecond);
            if (expectedPosition < TimeSpan.Zero)
            {
                expectedPosition = TimeSpan.Zero;
            }

            SeekTo(expectedPosition);
        }

        /// <summary>
        /// Starts the seek without awaiting it and calls Play on the player directly, bypassing
        /// ChangeVideoState. _currentState and button visibility are therefore left unchanged here.
        /// </summary>
        private void SeekTo(TimeSpan expectedPosition)
        {
            VideoView?.SeekToAsync(expectedPosition);
            VideoView?.Play();
        }

        /// <summary>
        /// Gestures and buttons act only while a player exists and the page is not in the ended
        /// state.
        /// </summary>
        private bool IsVideoStateValid()
        {
            return VideoView != null && !_isInEndedState;
        }
    }
}

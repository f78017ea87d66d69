/*
 * Plays a lesson video through the static CrossMediaManager player and manages an overlay of
 * controls on top of it. The constructor hooks the video view's property changes and the player's
 * state and position events. These events set the slider's range and value, swap the play and
 * pause buttons, and run a one-second timer that hides the controls a few seconds after playback
 * starts or the user interacts. The bottom controls stay hidden until the first Playing state,
 * which also ends the busy indicator started when the binding context is set. Destroy stops the
 * timer, unhooks the player events and stops playback.
 */
using System;
using System.ComponentModel;
using MediaManager;
using Prism.Navigation;
using Prism.Services;
using Welrito.Mobile.ViewModels.LearnPath;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.LearnPath
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExplanationDetailInVideoPage : Base.PrismPageBase, IDestructible
    {
        private readonly IDeviceService _deviceService;
        /// <summary>
        /// Counts timer ticks since the hide countdown last restarted;
        /// StartingTimerInHidingControls resets it to zero.
        /// </summary>
        private int _timerInSecs;
        private StoppableTimer _stoppableTimer;

        /// <summary>
        /// Set only when a slider press paused running playback, so that releasing the slider
        /// resumes playback in that case alone.
        /// </summary>
        private bool _playingBeforeSliderPause;
        /// <summary>
        /// While true, position updates leave the slider alone and slider value changes seek the
        /// player.
        /// </summary>
        private bool _sliderPressed;
        /// <summary>
        /// Set at the first Playing state; until then the bottom bar stays hidden and Paused states
        /// don't show the overlay.
        /// </summary>
        private bool _firstPlayingHandled;

        /// <summary>
        /// Raised when the player reports Stopped while this page is subscribed.
        /// </summary>
        public event EventHandler VideoPlaybackDone;


        public ExplanationDetailInVideoPage(IDeviceService deviceService)
        {
            InitializeComponent();
            _deviceService = deviceService;
            SetControlsVisibility(false);

            // One command serves both buttons because PlayPause toggles, and only one of the two
            // buttons is visible at a time.
            var playCommand = new Command(() =>
            {
                try
                {
                    MediaManager.CrossMediaManager.Current.PlayPause();
                }
                catch (Exception e)
                {
                    Logger.Error(e, "play/pause failed");
                }
            });

            PlayButton.Command = playCommand;
            PauseButton.Command = playCommand;

            VideoPlayer.PropertyChanged += VideoPlayerOnPropertyChanged;
            // These handlers sit on a static player, so Destroy has to remove them or they keep
            // firing into this page.
            MediaManager.CrossMediaManager.Current.StateChanged += CurrentOnStateChanged;
            MediaManager.CrossMediaManager.Current.PositionChanged += CurrentOnPositionChanged;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The busy indicator started here ends in CurrentOnStateChanged at the first Playing
            // state.
            NotifyBusyStart();
        }

        protected override void SafeOnSleep()
        {
            base.SafeOnSleep();
            MediaManager.CrossMediaManager.Current.Pause();
        }

        private void VideoPlayerOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!(sender is MediaManager.Forms.VideoView videoView))
            {
                return;
            }

            if (e.PropertyName == MediaManager.Forms.VideoView.DurationProperty.PropertyName)
            {
                // Slider maximum and value are both in seconds, matching the TimeSpan.FromSeconds
                // used when seeking.
                MediaSlider.SafeMaximum = videoView.Duration.TotalSeconds;
            }
        }


        private void CurrentOnStateChanged(object sender, MediaManager.Playback.StateChangedEventArgs e)
        {
            if (e.State == MediaManager.Player.MediaPlayerState.Playing)
            {
                if (!_firstPlayingHandled)
                {
                    _firstPlayingHandled = true;
                    NotifyBusyEnd();
                }

                // UI changes from player events are posted to the main thread.
                MainThread.BeginInvokeOnMainThread(() => SetControlsVisibility(true));
                StartingTimerInHidingControls();

                MainThread.BeginInvokeOnMainThread(() =>
                {
                    PauseButton.IsVisible = true;
                    PlayButton.IsVisible = false;
                });
                return;
            }

            // A pause before the first Playing state leaves the overlay alone; after it, the hide
            // timer stops so the controls stay up while paused.
            if (e.State == MediaManager.Player.MediaPlayerState.Paused)
            {
                if (_firstPlayingHandled)
                {
                    _stoppableTimer?.Stop();
                    MainThread.BeginInvokeOnMainThread(() => SetControlsVisibility(true));
                }
            }
            else if (e.State == MediaManager.Player.MediaPlayerState.Stopped)
            {
                VideoPlaybackDone?.Invoke(this, EventArgs.Empty);
            }

            // Every state other than Playing, including Stopped, falls through to show the Play
            // button.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                PlayButton.IsVisible = true;
                PauseButton.IsVisible = false;
            });
        }

        private void NotifyBusyStart()
        {
            (BindingContext as ExplanationDetailInVideoPageViewModel)?.NotifyBusyStart(true);
        }

        private void NotifyBusyEnd()
        {
            (BindingContext as ExplanationDetailInVideoPageViewModel)?.NotifyBusyEnd();
        }

        private void CurrentOnPositionChanged(object sender, MediaManager.Playback.PositionChangedEventArgs e)
        {
            // Skipped while the user drags, so the thumb doesn't jump back to the playing
            // position.
            if (_sliderPressed) return;
            MainThread.BeginInvokeOnMainThread(() => MediaSlider.SafeValue = e.Position.TotalSeconds);
        }

        private void VideoPlayer_Tapped(object sender, EventArgs e)
        {
            // The top bar's visibility stands for the whole overlay, because it is the one part
            // whose visibility is always set.
            var changeTo = !TopBarStackLayout.IsVisible;
            SetControlsVisibility(changeTo);

            if (!changeTo) return;
            if (MediaManager.CrossMediaManager.Current.State != MediaManager.Player.MediaPlayerState.Playing) return;

            // in this case the timer should start, so that controls are hidden
            StartingTimerInHidingControls();
        }

        private void SetControlsVisibility(bool isVisible)
        {
            TopBarStackLayout.IsVisible = isVisible;
            if (_firstPlayingHandled)
            {
                BottomStackLayout.IsVisible = isVisible;
            }
        }

        private void StartingTimerInHidingControls()
        {
            _timerInSecs = 0;
            _stoppableTimer?.Stop();
            _stoppableTimer = new StoppableTimer(TimeSpan.FromSeconds(1), () =>
            {
                // With one-second ticks, the counts 0, 1 and 2 do nothing and the tick with count
                // 3 hides the controls; later ticks hide them again until the timer is stopped or
                // restarted.
                if (_timerInSecs >= 3)
                {
                    SetControlsVisibility(false);
                }

                _timerInSecs++;
            }, _deviceService);

            _stoppableTimer.Start();
        }

        private void MediaSlider_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            // Setting SafeValue from position updates also raises ValueChanged, so only changes
            // made during a press are treated as seeks.
            if (!_sliderPressed) return; // maybe its just a change while playing

            MediaManager.CrossMediaManager.Current.SeekTo(TimeSpan.FromSeconds(e.NewValue));
        }

        private void PlayPauseLabel_Tapped(object sender, EventArgs e)
        {
            MediaManager.CrossMediaManager.Current.PlayPause();
        }

        private void MediaSlider_OnPressed(object sender, EventArgs e)
        {
            // Stopping the countdown keeps the controls from hiding in the middle of a drag.
            _stoppableTimer?.Stop();
            _sliderPressed = true;

            if (MediaManager.CrossMediaManager.Current.State == MediaManager.Player.MediaPlayerState.Playing)
            {
                _playingBeforeSliderPause = true;
                // This pause also reaches the Paused handler, which shows the controls.
                MediaManager.CrossMediaManager.Current.Pause();
                return;
            }

            _playingBeforeSliderPause = false;
        }

        private void MediaSlider_OnReleased(object sender, EventArgs e)
        {
            // Restarts the hide countdown from zero after the user lets go.
            StartingTimerInHidingControls();
            _sliderPressed = false;
            if (_playingBeforeSliderPause)
            {
                _playingBeforeSliderPause = false;
                MediaManager.CrossMediaManager.Current.Play();
            }
        }

        public void Destroy()
        {
            _stoppableTimer?.Stop();
            // Unhooked before Stop, so the resulting Stopped state does not raise
            // VideoPlaybackDone during teardown.
            MediaManager.CrossMediaManager.Current.StateChanged -= CurrentOnStateChanged;
            MediaManager.CrossMediaManager.Current.PositionChanged -= CurrentOnPositionChanged;
            MediaManager.CrossMediaManager.Current.Stop();
        }
    }
}

/*
 * Part of a Xamarin.Forms score-sheet view rendered through a wrapped Skia view. It holds the
 * bindable properties a page uses to configure the sheet, the state fields shared by drawing,
 * scrolling, zooming, audio and feedback processing, and the draw-loop lifecycle. Activate starts
 * the loop on the Skia view with a fresh cancellation token, and Deactivate cancels that token and
 * runs OnDeactivate. Setting ScoreSheet or CustomScaleFactor deactivates the sheet and rebuilds
 * it; a scale change also keeps the scroll position proportional. Drawing failures go through one
 * handler that stops playback, deactivates, reports through the bound error command and can
 * optionally rethrow.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using MusicXml.Lib.Domain;
using NLog;
using Welrito.Common.SharedDomain;
using Welrito.LiveFeedback.Lib;
using Welrito.LiveFeedback.Lib.Api;
using Welrito.LiveFeedback.Lib.NotePicker;
using Welrito.LiveFeedback.Lib.RhythmGame;
using Welrito.Mobile.CanvasComponents.Drawers;
using Welrito.Mobile.CanvasComponents.Measure;
using Welrito.Mobile.CanvasComponents.Resources;
using Welrito.Mobile.CanvasComponents.Util;
using Welrito.Mobile.Common;
using Xamarin.Forms;

namespace Welrito.Mobile.CanvasComponents
{
    public partial class CanvasScoreSheet : ContentView, IDisposable, IHasSkia
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Public constant frame rate of 60, exposed so other code can read it.
        /// </summary>
        public static readonly int FramesPerSecond = 60;
        private readonly ISKViewWrapper skiaView;
        private readonly CanvasStartStopButton startStopButton;
        private readonly SkiaScroller.SkiaScroller canvasScroller;
        private CanvasScoreLine lastLine;

        /// <summary>
        /// Source to cancel draw loop.
        /// </summary>
        private CancellationTokenSource drawLoopCancellationTokenSource;
        /// <summary>
        /// A separate token source from the draw loop, so this timer can be cancelled without
        /// stopping drawing.
        /// </summary>
        private CancellationTokenSource loadingMeasuresAndReportADrawNecessaryTimerTokenSource;

        private float scrollOffset;
        private RegularCanvasMeasure lastRegularMeasure;
        private float displayScaleFactor;
        /// <summary>
        /// Marked volatile so a change made on one thread is seen by code reading it on another.
        /// </summary>
        private volatile bool started;
        private CancellationTokenSource cancelAnim;
        private float lastPinchScrollDistance;
        private int currentEntryIndex;
        private int lastCurrentLineIndex;
        private CanvasPositionIndicatorDrawer canvasPositionIndicatorDrawer;
        private const float maxZoomLevel = 0.05f;
        private const int MAX_EXTRA_ZOOM_LINES = 6;
        private const float zoomStepFactor = 0.6f;
        private const float measureWidthGrowFactor = 1.3f;
        private const float minZoomLevel = 0.2f;
        private const float measureWidthTolerance = 1.1f;
        private const int scrollerHeight = 3000;
        /// <summary>
        /// Sums the heights of every line in the snapshot, then adds a 200-unit margin scaled
        /// through ScalingInfo.ScaleWithoutAdaption. For example, three lines of height 400 give
        /// 1200 plus the scaled margin.
        /// </summary>
        private float ScoreSheetHeight => _scoreLineSnapshot.Sum(x => x.Height) + ScalingInfo.ScaleWithoutAdaption(200);
        public readonly ISKResources SKResources;
        public ScalingInfo ScalingInfo { get; private set; }

        /// <summary>
        /// The increased or decreased height.
        /// </summary>
        private const float MIN_DEFLATE_OR_INFLATE = 0.2f;
        private const int MIN_EXTRA_CHANGE_WITH_FRACTION = 500;
        private const float ESTIMATED_MAX_WIDTH_FACTOR = 2.8E-43f;

        public bool ShowFeedbackLegend { get; private set; }
        
        /// <summary>
        /// Shows the legend for every play type except WaitMode. Hiding is scheduled either way, so
        /// in WaitMode the flag is still cleared after 2000 ms, even though it was not set here.
        /// </summary>
        private void ToggleFeedbackLegend(WelritoSessionInfo sessionInfo)
        {
            switch (sessionInfo.PlayType)
            {
                case PlayType.WaitMode:
                    break;
                default:
                    ShowFeedbackLegend = true;
                    break;
            }
            
            RemoveFeedbackLegendAfterWhile(0f, 2000);
        }

        private void RemoveFeedbackLegendInstantly()
        {
            ShowFeedbackLegend = false;
        }

        /// <summary>
        /// Hides the legend once the given seconds plus milliseconds have passed.
        /// </summary>
        private async void RemoveFeedbackLegendAfterWhile(float seconds, int milliseconds)
        {
            // The two parts are added into one delay, so the call with (0f, 2000) waits exactly 2
            // seconds.
            await Task.Delay(TimeSpan.FromSeconds(seconds) + TimeSpan.FromMilliseconds(milliseconds));
            RemoveFeedbackLegendInstantly();
            // Called after the flag is cleared, so the next render already sees the legend as
            // hidden.
            InvalidateSurface();
        }

        /// <summary>
        /// When true, HandleDrawingException rethrows after reporting. When false, errors are only
        /// reported through OnErrorOccuredCommand.
        /// </summary>
        public bool RethrowDrawingExceptions { get; set; } = false;
        
        /// <summary>
        /// Returns true for any value other than -1, including 0 and negative numbers.
        /// </summary>
        private static bool CheckIfNotInited(float val)
        {
            return val != -1;
        }

        /// <summary>
        /// The loop counts as running only while a token source exists and has not been cancelled.
        /// A source cancelled by Deactivate therefore lets Activate start a new loop.
        /// </summary>
        bool IsDrawLoopRunning()
        {
            if (drawLoopCancellationTokenSource == null)
                return false;

            if (drawLoopCancellationTokenSource.IsCancellationRequested)
                return false;

            return true;
        }

        public void Activate() 
        {
            // already activated nothing to do
            if (IsDrawLoopRunning())
                return;

            // start InvalidateSurface timer
            drawLoopCancellationTokenSource = new CancellationTokenSource();

            // Gets the token of the source just created, so cancelling that source in Deactivate
            // stops this loop run.
            skiaView.RunDrawLoop(drawLoopCancellationTokenSource.Token);
        }

        public void Deactivate()
        {
            // stop InvalidateSurface timer
            drawLoopCancellationTokenSource?.Cancel();

            // OnDeactivate runs even when no loop was ever started, because the cancel call above
            // tolerates a null source.
            OnDeactivate();
        }

        private void HandleDrawingException(Exception e, string logMsg, string displayMsg)
        {
            // Setting IsPlaying to false fires OnIsPlayingChanged, so playback is stopped before
            // the draw loop is cancelled.
            IsPlaying = false;

            Deactivate();

            // Does nothing when no error command is bound, so the error then reaches no one unless
            // RethrowDrawingExceptions is set.
            OnErrorOccuredCommand?.Execute(new OnScoreSheetErrorOccuredCommandParameter
            {
                Exception = e, 
                ErrorMessage = displayMsg,
                LogText = logMsg 
            });
            
            if(RethrowDrawingExceptions)
                throw e;
        }


        /// <summary>
        /// Gets / sets UIAnimationDelay. 
        /// </summary>
        public uint UIAnimationDelay
        {
            get => (uint)GetValue(UIAnimationDelayProperty);
            set => SetValue(UIAnimationDelayProperty, value);
        }
        /// <summary>
        /// Default delay is 300.
        /// </summary>
        public static readonly BindableProperty UIAnimationDelayProperty =
            BindableProperty.Create(nameof(UIAnimationDelay), typeof(uint), typeof(CanvasScoreSheet), 300u);

        /// <summary>
        /// Gets / sets CustomScaleFactor. 
        /// </summary>
        public float CustomScaleFactor
        {
            get
            {
                var value = (float)GetValue(CustomScaleFactorProperty);
                // Values below 0.00001, including zero and negatives, are read as 1, so callers
                // always get a positive factor for such inputs.
                if (!(value < 0.00001))
                    return value;

                return 1f;
            }
            set => SetValue(CustomScaleFactorProperty, value);
        }

        public static readonly BindableProperty CustomScaleFactorProperty =
            BindableProperty.Create(nameof(CustomScaleFactor), typeof(float), typeof(CanvasScoreSheet), 1f,
                propertyChanged: ScaleFactorPropertyChanged);

        private static void ScaleFactorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var scoreSheet = (CanvasScoreSheet)bindable;

            try
            {
                // Stays true only while this handler runs; the finally block clears it even if
                // ResetScoreSheet throws.
                scoreSheet.customScaleFactorDirty = true;

                if (oldValue != null && newValue != null)
                {
                    var oldScaleFactor = (float)oldValue;
                    // Converts the scroll position to unscaled units and rescales it, so the same
                    // content stays in view. For example, offset 300 at factor 1.5 is 200
                    // unscaled, which becomes 400 at factor 2.
                    var oldWidth = scoreSheet.scrollOffset / oldScaleFactor;
                    var newScaleFactor = (float)newValue;
                    var width = oldWidth * newScaleFactor;
                    scoreSheet.UpdateScrollOffsetAwayFromTouchGestures(width);
                }

                // Deactivates before resetting, so the old layout is torn down before the sheet is
                // rebuilt at the new scale.
                scoreSheet.OnDeactivate();

                scoreSheet.ResetScoreSheet();
            }
            finally
            {
                scoreSheet.customScaleFactorDirty = false;
            }
        }
        
        /// <summary>
        /// Gets / sets ScoreSheet. 
        /// </summary>
        public Score ScoreSheet
        {
            get => (Score)GetValue(ScoreSheetProperty);
            set => SetValue(ScoreSheetProperty, value);
        }

        public static readonly BindableProperty ScoreSheetProperty =
            BindableProperty.Create(nameof(ScoreSheet), typeof(Score), typeof(CanvasScoreSheet),
                propertyChanged: ScoreSheetPropertyChanged);

        private static void ScoreSheetPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var val = newValue as Score;
            // A null score is ignored, so clearing the property leaves the current measures and
            // the active state as they are.
            if (val != null)
            {
                var scoreSheet = (CanvasScoreSheet)bindable;
                try
                {
                    scoreSheet.OnDeactivate();
                    scoreSheet.CreateMeasures(val);
                }
                catch (Exception e) 
                {
                    // The user-facing text comes from the localized resources, while the fixed
                    // English text goes only to the log.
                    var msg = scoreSheet.SKResources.Texts.CanvasScoreSheetActivatingFailed;
                    scoreSheet.HandleDrawingException(e, "Error while providing/activating score.", msg);
                }
            }
        }

        /// <summary>
        /// Gets / sets IsPlaying. 
        /// </summary>
        public bool IsPlaying
        {
            get => (bool)GetValue(IsPlayingProperty);
            set
            {
                // Each change raises OnIsPlayingChanged through the property registration below.
                SetValue(IsPlayingProperty, value);
            }
        }

        public static readonly BindableProperty IsPlayingProperty =
            BindableProperty.Create(nameof(IsPlaying), typeof(bool), typeof(CanvasScoreSheet), false,
                propertyChanged: OnIsPlayingChanged);

        /// <summary>
        /// Gets / sets IsPlayingInListenMode. 
        /// </summary>
        public bool IsPlayingInListenMode
        {
            get => (bool)GetValue(IsPlayingInListenModeProperty);
            set => SetValue(IsPlayingInListenModeProperty, value);
        }

        public static readonly BindableProperty IsPlayingInListenModeProperty =
            BindableProperty.Create(
                nameof(IsPlayingInListenMode), 
                typeof(bool), 
                typeof(CanvasScoreSheet),
                false);

        /// <summary>
        /// Gets / sets SessionInfo. 
        /// </summary>
        public WelritoSessionInfo SessionInfo
        {
            get => (WelritoSessionInfo)GetValue(SessionInfoProperty);
            set => SetValue(SessionInfoProperty, value);
        }

        public static readonly BindableProperty SessionInfoProperty =
            BindableProperty.Create(nameof(SessionInfo), typeof(WelritoSessionInfo), typeof(CanvasScoreSheet));

        /// <summary>
        /// Gets / sets ExpertModeActive. 
        /// </summary>
        public bool ExpertModeActive
        {
            get => (bool)GetValue(ExpertModeActiveProperty);
            set => SetValue(ExpertModeActiveProperty, value);
        }
        public static readonly BindableProperty ExpertModeActiveProperty =
            BindableProperty.Create(
                nameof(ExpertModeActive), 
                typeof(bool), 
                typeof(CanvasScoreSheet),
                false);

        /// <summary>
        /// Gets / sets FeedbackLegendEnabled. 
        /// </summary>
        public bool FeedbackLegendEnabled
        {
            get => (bool)GetValue(FeedbackLegendEnabledProperty);
            set => SetValue(FeedbackLegendEnabledProperty, value);
        }
        public static readonly BindableProperty FeedbackLegendEnabledProperty =
            BindableProperty.Create(
                nameof(FeedbackLegendEnabled), 
                typeof(bool), 
                typeof(CanvasScoreSheet), 
                false);

        /// <summary>
        /// Gets / sets PositionIndicatorBeatAnimationActive. 
        /// </summary>
        public bool PositionIndicatorBeatAnimationActive
        {
            get => (bool)GetValue(PositionIndicatorBeatAnimationActiveProperty);
            set => SetValue(PositionIndicatorBeatAnimationActiveProperty, value);
        }
        /// <summary>
        /// Defaults to true, like PositionIndicatorBallActive, while the other boolean options
        /// default to false.
        /// </summary>
        public static readonly BindableProperty PositionIndicatorBeatAnimationActiveProperty =
            BindableProperty.Create(
                nameof(PositionIndicatorBeatAnimationActive), 
                typeof(bool), 
                typeof(CanvasScoreSheet),
                true);

        /// <summary>
        /// Gets / sets PositionIndicatorBallActive. 
        /// </summary>
        public bool PositionIndicatorBallActive
        {
            get => (bool)GetValue(PositionIndicatorBallActiveProperty);
            set => SetValue(PositionIndicatorBallActiveProperty, value);
        }
        public static readonly BindableProperty PositionIndicatorBallActiveProperty =
            BindableProperty.Create(
                nameof(PositionIndicatorBallActive), 
                typeof(bool),
                typeof(CanvasScoreSheet), 
                true);

        /// <summary>
        /// Gets PlayCurrentNotePickerNoteCommand. 
        /// </summary>
        public ICommand PlayCurrentNotePickerNoteCommand
        {
            get => (ICommand)GetValue(PlayCurrentNotePickerNoteCommandProperty);
            // The setter is private, so outside code can read and bind to the command but only
            // this class assigns it.
            private set => SetValue(PlayCurrentNotePickerNoteCommandProperty, value);
        }

        public static readonly BindableProperty PlayCurrentNotePickerNoteCommandProperty =
            BindableProperty.Create(
                nameof(PlayCurrentNotePickerNoteCommand),
                typeof(ICommand), 
                typeof(CanvasScoreSheet), 
                null);

        /// <summary>
        /// Gets / sets OnErrorOccuredCommand. 
        /// </summary>
        public ICommand OnErrorOccuredCommand
        {
            get => (ICommand)GetValue(OnErrorOccuredCommandProperty);
            set => SetValue(OnErrorOccuredCommandProperty, value);
        }

        public static readonly BindableProperty OnErrorOccuredCommandProperty =
            BindableProperty.Create(
                nameof(OnErrorOccuredCommand), 
                typeof(ICommand),
                typeof(CanvasScoreSheet));

        /// <summary>
        /// Registered with a literal name, so a binding must use exactly this string. The same
        /// holds for the two zoom-command properties below.
        /// </summary>
        public static readonly BindableProperty OnScoreSheetStoppedCommandProperty =
            BindableProperty.Create(
                "OnScoreSheetStoppedCommand", 
                typeof(ICommand),
                typeof(CanvasScoreSheet));

        public static readonly BindableProperty OnMinZoomReachedCommandProperty =
            BindableProperty.Create(
                "OnMinZoomReachedCommand", 
                typeof(ICommand),
                typeof(CanvasScoreSheet));

        public static readonly BindableProperty OnMaxZoomReachedCommandProperty =
            BindableProperty.Create(
                "OnMaxZoomReachedCommand", 
                typeof(ICommand),
                typeof(CanvasScoreSheet));

        private int scrollLineIndex;

        private bool durationBasedNoteWidthEnabled;

        private bool notePickerFeedbackEnabled;

        private IAudioPlayer soloTrackPlayer;

        private IAudioPlayer backingTrackPlayer;

        private IAudioPlayer prebeatPlayer;
        private IAudioPlayer metronomePlayer;

        private INotePlayer notePlayer;

        private Timer audioStartTimer;
        
        private Task scoreTimerTask;

        private RegularFeedbackProcessor regularFeedbackProcessor;

        private RhythmGameFeedbackProcessor rhythmGameFeedbackProcessor;

        private NotePickerFeedbackProcessor notePickerFeedbackProcessor;

        private ITimer scoreTimer;

        private int countInEntryCount;   

        private int beatsPerMeasure;

        /// <summary>
        /// Volatile because it is set and cleared around a scale change and can be read by drawing
        /// code on another thread.
        /// </summary>
        private volatile bool customScaleFactorDirty;

        private FeedbackProcessingDoneEventArgs feedbackProcessingDoneEventArgs;
    }
}

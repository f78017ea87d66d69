/*
 * Renders a MusicXML score onto a SkiaSharp canvas as wrapped staff lines, scrolls it by touch or
 * automatically during play, and annotates notes with live pitch and rhythm feedback. A bound
 * Score goes through ProvideScore, which turns it into a flat list of prefix and regular measures;
 * ResetScoreSheet lays that list out into lines for the current width and scale, and the paint
 * handler draws only the lines in view. Setting IsPlaying starts or stops a session that builds a
 * metronome, a ScoreTimer and a FeedbackProcessor. The timer callback moves the position mark and
 * scrolls, and feedback callbacks annotate entries by index. Layout, painting and style-cache
 * clearing share one lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Akavache;
using MusicXml.Lib.Domain;
using NLog;
using Prism;
using Prism.Ioc;
using Welrito.LiveFeedback.Lib;
using Welrito.LiveFeedback.Lib.Api;
using Welrito.LiveFeedback.Lib.Calibrator;
using Welrito.LiveFeedback.Lib.Helper;
using Welrito.LiveFeedback.Lib.Intonation;
using Welrito.LiveFeedback.Lib.Rhythm;
using Welrito.LiveFeedback.Lib.Timers;
using Welrito.Mobile.Api;
using Welrito.Mobile.CanvasComponents.Entry;
using Welrito.Mobile.CanvasComponents.Measure;
using Welrito.Mobile.CanvasComponents.Util;
using Welrito.Mobile.FontMapping.Types;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Interfaces.UI.Platform;
using Welrito.Mobile.LocalCache;
using Welrito.Mobile.Resources;
using Welrito.Mobile.Views.Base;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Welrito.ScoresParser.Lib;
using Welrito.ScoresParser.Lib.Domain;
using Welrito.ScoresParser.Lib.Processing;

namespace Welrito.Mobile.CanvasComponents
{
    /// <summary>
    /// Bindable view that owns the Skia surface, the measure layout, the scroll state and the
    /// objects of one playing session; Activate must be called before anything is painted.
    /// </summary>
    public class CanvasScoreSheet : ContentView, IDisposable, IHasSkia
    {
        /// <summary>
        /// Fraction of a line height subtracted when estimating the first visible line, so a line
        /// already scrolled partly above the top is still drawn.
        /// </summary>
        private const float TopEstimatedLineOverlap = 0.2f;
        
        /// <summary>
        /// Fraction of a line height added to the canvas height when estimating how many lines can
        /// be visible below the first one.
        /// </summary>
        private const float BottomEstimatedLineOverlap = 1.1f;
        
        private const float FormsLowerAsymetryOffset = -16;

        /// <summary>
        /// Top margin in Forms units before the first line; it is multiplied by the display and
        /// custom scale factors when painting.
        /// </summary>
        private const float FormsInitialY = 60;

        /// <summary>
        ///     half height of a line in the score should be 8mm translated into forms
        /// </summary>
        public const float FormsHalflineHeight = 8;

        /// <summary>
        ///     Single height of a line in score sheet
        /// </summary>
        private const float FormsSingleLineHeight = 168;

        /// <summary>
        ///     How often the score render loop is to be executed per second
        /// </summary>
        public const int FramesPerSecond = 30;

        private const float MillimeterScalingFor100Percent = 7.2319f;

        /// <summary>
        /// Passed to the metronome player together with the BPM and the number of pre-beats.
        /// </summary>
        private const float PreBeatDuration = 150;

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Guards layout rebuilding, painting and style-cache clearing, which run on different
        /// threads and must not interleave.
        /// </summary>
        private readonly object _scoreSheetLock = new object();

        /// <summary>
        /// Wrapper around the actual SkiaSharp view; it provides the draw loop, touch events and
        /// the emulator flag.
        /// </summary>
        private readonly ISKViewWrapper _skiaSharpView;

        /// <summary>
        /// Touch handlers asked before manual scrolling; the first one that handles an event stops
        /// the others and scrolling.
        /// </summary>
        private readonly IList<ITouchAware> _touchAwareEventHandlers = new List<ITouchAware>();

        private readonly IToastMessenger _toastMessenger =
            DependencyService.Get<IToastMessenger>();

        private readonly IMetronomePlayerProvider _metronomePlayerProvider =
            DependencyService.Get<IMetronomePlayerProvider>();

        /// <summary>
        /// Every measure in score order, each with the prefix measure to repeat if it has to start
        /// a new line; this list is the source for every re-layout.
        /// </summary>
        private readonly IList<(CanvasMeasure, DescriptiveCanvasMeasure)> _measuresToPlace =
            new List<(CanvasMeasure, DescriptiveCanvasMeasure)>();

        /// <summary>
        /// Scratch list filled while laying out; copied into _lines once layout is finished.
        /// </summary>
        private readonly IList<CanvasScoreLine> _linesBuilder = new List<CanvasScoreLine>();

        /// <summary>
        /// Line that is currently being filled during layout; null forces a new line for the next
        /// measure.
        /// </summary>
        private CanvasScoreLine _lastLine;

        /// <summary>
        /// Published layout; replaced as a whole array so painting sees either the old or the new
        /// layout.
        /// </summary>
        private CanvasScoreLine[] _lines = new CanvasScoreLine[0];

        /// <summary>
        /// All entries of all lines in layout order; feedback note indexes point directly into this
        /// array.
        /// </summary>
        private Entry.CanvasEntry[] _entries = new Entry.CanvasEntry[0];

        /// <summary>
        /// Non-null and not cancelled exactly while the draw loop runs; IsDrawing checks this.
        /// </summary>
        private CancellationTokenSource _drawingCancellationToken;

        private CanvasStartStopButton StartStopButton { get; }

        /// <summary>
        /// Canvas Y of the last touch point during a drag, or -1 when no drag is in progress.
        /// </summary>
        private float _manualScrollStart = InvalidValue;

        /// <summary>
        /// Sentinel for "not yet known", used for the drag start and the three heights; recomputed
        /// lazily when seen.
        /// </summary>
        private const float InvalidValue = -1;

        /// <summary>
        ///     Offset to scroll to
        /// </summary>
        private float _scrollingCanvasYOffset;

        /// <summary>
        ///     Height of whole sheet including all entries
        /// </summary>
        private float _scoreSheetHeight = InvalidValue;

        /// <summary>
        ///     Height of this drawing surface
        /// </summary>
        private float _canvasHeight = InvalidValue;

        /// <summary>
        ///     Height of a line including space to top and bottom line of successor
        /// </summary>
        private float _scoreLineHeight = InvalidValue;
        
        /// <summary>
        /// Tail of the chain of regular measures linked across lines during layout.
        /// </summary>
        private RegularCanvasMeasure _lastRegularMeasure;

        /// <summary>
        /// Index of the line last scrolled to; MarkPosition compares against it to avoid
        /// re-scrolling to the same line.
        /// </summary>
        private int _currentLine;

        private FeedbackProcessor _feedbackProcessor;

        private ITimer _timer;

        private IMetronomePlayer _metronomePlayer;

        /// <summary>
        ///     Whether exceptions which occur while drawing are rethrown after being handled.
        /// </summary>
        public bool RethrowDrawingExceptions { get; set; }

        /// <summary>
        ///     Checks if given value is valid. Valid meaning its not the explicit -1 (very bad default check).
        /// </summary>
        /// <param name="value">Value to check validity of</param>
        /// <returns>True if valid, false if not valid</returns>
        private bool CheckIfValueIsValid(float value)
        {
            // Exact equality with -1, so any other value, including 0, counts as valid.
            return !InvalidValue.Equals(value);
        }

        private bool IsDrawing()
        {
            // A cancelled source counts as not drawing, so Activate can create a new one after
            // Deactivate.
            if (_drawingCancellationToken != null && !_drawingCancellationToken.IsCancellationRequested) return true;

            return false;
        }

        /// <summary>
        ///     Allows the view to actually draw, activates itself essentially.
        /// </summary>
        public void Activate()
        {
            // Guards against starting a second draw loop while one is already running.
            if (!IsDrawing())
            {
                _drawingCancellationToken = new CancellationTokenSource();
                _skiaSharpView.RunDrawLoop(_drawingCancellationToken.Token);
            }
        }

        /// <summary>
        ///     Stops the view from drawing.
        /// </summary>
        public void Deactivate()
        {
            // Cancelling the token ends the draw loop; the style cache is then cleared so paints
            // are rebuilt on the next activation.
            _drawingCancellationToken?.Cancel();
            ClearCache();
        }

        /// <summary>
        ///     Correct handling of all exceptions which can occur while drawing.
        /// </summary>
        /// <param name="e">The exception being handled.</param>
        /// <param name="logText">The specific text to log.</param>
        /// <param name="errorMessage">The part of the error message specific to this exception's information.</param>
        private void HandleException(Exception e, string logText, string errorMessage)
        {
            // Gracefully stop
            IsPlaying = false;
            // Setting IsPlaying to false first goes through the IsPlaying binding callback, which
            // runs StopPlaying and releases timer, metronome and processor before drawing stops.
            Deactivate();
            Logger.Log(LogLevel.Error, e, logText);
            OnErrorOccuredCommand?.Execute(errorMessage);

            // For when this is not suppressed. Should only be done in Debug mode
            if (RethrowDrawingExceptions) throw e;
        }

        /// <summary>
        ///     Notifies this view that a binding for <see cref="CustomScaleFactorProperty" /> has updated, causing it to update
        ///     accordingly.
        /// </summary>
        /// <param name="bindable">The object which the property is bound to.</param>
        /// <param name="oldObject">The messenger's message before the property has changed.</param>
        /// <param name="newObject">The messenger's message after the property has changed.</param>
        private static void CustomScaleFactorPropertyChanged(BindableObject bindable, object oldObject,
            object newObject)
        {
            // Runs after a scale change: the scroll offset is rescaled, cached styles are dropped,
            // line height is invalidated and the whole layout is rebuilt for the new scale.
            var scoreSheet = (CanvasScoreSheet) bindable;
            if (newObject != null)
            {
                // A null new value skips the rescaling but still clears the cache and re-lays out.
                var scaleFactor = (float) newObject;
                scoreSheet.CustomScaleFactor = scaleFactor;
                if (oldObject != null)
                {
                    var oldFactor = (float) oldObject;

                    // Keeps the same content in view: at offset 600 going from 0.75 to 0.5 the
                    // offset becomes 600 / 0.75 * 0.5 = 400.
                    scoreSheet._scrollingCanvasYOffset =
                        scoreSheet._scrollingCanvasYOffset / oldFactor * scaleFactor;
                }
            }

            // Line height must be invalidated so the next paint recomputes it with the new factor.
            scoreSheet.ClearCache();
            scoreSheet._scoreLineHeight = InvalidValue;
            scoreSheet.ResetScoreSheet();
        }

        /*
         * Motivation: Property getters & setters
         */
        public float CustomScaleFactor
        {
            get
            {
                // Values below 0.00001, including zero and negatives, are treated as a scale of 1.
                var scaleFactor = (float) GetValue(CustomScaleFactorProperty);
                return scaleFactor < 0.00001 ? 1 : scaleFactor;
            }
            set => SetValue(CustomScaleFactorProperty, value);
        }

        /*
         * Motivation: Bindings with MVVM
         */
        public static readonly BindableProperty CustomScaleFactorProperty =
            BindableProperty.Create("CustomScaleFactor", typeof(float),
                typeof(CanvasScoreSheet), 0.75f, BindingMode.OneWay,
                propertyChanged: new SpamProtectionBindingDelegateWrapper(CustomScaleFactorPropertyChanged)
                    .Handler);

        /// <summary>
        /// Collects drawing exceptions until three have been seen; they are then reported together
        /// and the list is emptied.
        /// </summary>
        private readonly IList<Exception> _dirtyExceptionAggregator = new List<Exception>();

        /// <summary>
        /// Canvas pixels per Forms unit, set on every paint; it is 0 until the first paint.
        /// </summary>
        private float _displayScaleFactor;

        /// <summary>
        /// Re-entry guard for StartPlaying and StopPlaying; each path resets it before
        /// HandleException so the other path can still run.
        /// </summary>
        private bool _currentlyStartingOrStopping;

        /*
         * Motivation: Property getters & setters
         */
        // ReSharper disable once RedundantNameQualifier
        public static readonly BindableProperty ScoreSheetProperty =
            BindableProperty.Create("ScoreSheet", typeof(Score),
                typeof(CanvasScoreSheet), null, BindingMode.OneWay,
                // ReSharper disable once RedundantNameQualifier
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    // Only a non-null Score is handled; providing the score rebuilds all measures
                    // and lines, and any failure is routed to HandleException.
                    if (newValue is Score newScore)
                    {
                        // ReSharper disable once RedundantNameQualifier
                        var scoreSheet = (CanvasScoreSheet) bindable;
                        try
                        {
                            // Cached styles are cleared before the new score is laid out.
                            scoreSheet.ClearCache();
                            scoreSheet.ScoreSheet = newScore;
                            scoreSheet.ProvideScore(newScore);
                        }
                        catch (Exception e)
                        {
                            scoreSheet.HandleException(e, "Error while providing/activating score.",
                                ResxHelper.Localize("CanvasScoreSheetActivatingFailed"));
                        }
                    }
                });

        /*
         * Motivation: Property getters & setters
         */
        public Score ScoreSheet
        {
            get => (Score) GetValue(ScoreSheetProperty);
            set => SetValue(ScoreSheetProperty, value);
        }

        /*
         * Motivation: Property getters & setters
         */
        public static readonly BindableProperty IsPlayingProperty =
            BindableProperty.Create("IsPlaying", typeof(bool), typeof(CanvasScoreSheet),
                false, BindingMode.OneWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    // Every change of IsPlaying, including ones made internally by
                    // HandleException, touch handling or processing completion, ends in
                    // StartPlaying or StopPlaying.
                    if (newValue is bool isPlaying)
                    {
                        var scoreSheet = (CanvasScoreSheet) bindable;
                        scoreSheet.IsPlaying = isPlaying;

                        // Both methods check IsPlaying again and skip when a start or stop is
                        // already in progress.
                        if (isPlaying)
                            scoreSheet.StartPlaying();
                        else
                            scoreSheet.StopPlaying();
                    }
                });

        /*
         * Motivation: Property getters & setters
         */
        public bool IsPlaying
        {
            get => (bool) GetValue(IsPlayingProperty);
            set => SetValue(IsPlayingProperty, value);
        }

        private void PrepareFeedbackProcessor(WelritoSessionInfo welritoSessionInfo)
        {
            // The score is mapped again here so the processor gets its own processable model of
            // the bound Score.
            var processableScore = ScoreMapper.FromMusicXmlModel(ScoreSheet);

            // Metronome is created per session from the session BPM and pre-beat count; the sine
            // waveform and PreBeatDuration set its sound.
            _metronomePlayer = _metronomePlayerProvider.CreateClickQueueMetronomePlayer(SessionInfo.Bpm,
                SessionInfo.NumberOfPreBeats, 524, PreBeatDuration, WaveForm.Sine);

            // Default input delay in milliseconds when no calibration value is stored.
            var delayInMilliseconds = 180.0;

            // Reads the stored calibration delay synchronously by blocking on the async cache
            // lookup; the key is derived from the session info.
            var calibrationKeyAndDelayInMilliseconds =
                Task.Run(async () =>
                    await LocalCacheUtil.GetObjectOrDefaultAsync<double>(BlobCache.LocalMachine,
                        AKUtil.GetCalibrationStorageKey(welritoSessionInfo))).GetAwaiter().GetResult();
            // Only a positive stored value replaces the 180 ms default; zero or negative values
            // keep it.
            if (calibrationKeyAndDelayInMilliseconds > 0)
            {
                Logger.Info($"Calibration value read from local storage. Using value of {calibrationKeyAndDelayInMilliseconds} ms.");
                delayInMilliseconds = calibrationKeyAndDelayInMilliseconds;
            }
            else
                Logger.Info($"Calibration value not found in storage. Using default value of {delayInMilliseconds} ms.");

            // The processor reads the microphone against the processable score using the session
            // beat duration and the chosen delay.
            _feedbackProcessor = new FeedbackProcessor(
                DependencyService.Get<IMicrophoneInterface>(), SessionInfo, processableScore, SessionInfo.BeatDuration, delayInMilliseconds,
                true);

            // Feedback is mapped onto entries by note index in HandleFeedbackReceived.
            _feedbackProcessor.FeedbackReceived += HandleFeedbackReceived;
            // When processing finishes, playing is turned off, which runs StopPlaying, and the
            // result is published on the messaging center under "ProcessingDone".
            _feedbackProcessor.OnProcessingDone += feedback =>
            {
                IsPlaying = false;
                MessagingCenter.Send(this, "ProcessingDone", feedback);
            };
            // The calibrator runs during the pre-beats; a failed calibration keeps the current
            // delay and stores nothing.
            _feedbackProcessor.Calibrator.ResultReceived += (status, delay) =>
            {
                if (status != CalibrationStatus.Success)
                {
                    Logger.Info("Prebeat calibration failed.");
                    return;
                }

                Logger.Info(
                    $"Prebeat calibration successful. Updating delay to: {delay}ms and writing to local storage.");
                // The new delay is applied to the running processor first and then persisted under
                // the same key that PrepareFeedbackProcessor reads.
                _feedbackProcessor.UpdateDelayValue(delay);
                var calibrationKey = AKUtil.GetCalibrationStorageKey(welritoSessionInfo);
                // The old entry is removed, the new delay inserted and the cache flushed so the
                // value is read on the next session start.
                BlobCache.LocalMachine.Invalidate(calibrationKey);
                BlobCache.LocalMachine.InsertObject(calibrationKey, delay);
                BlobCache.LocalMachine.Flush();
            };
        }

        private void StartPlaying()
        {
            // Runs only when IsPlaying is true, so a stop request that arrives first makes this a
            // no-op.
            if (IsPlaying && !_currentlyStartingOrStopping)
                try
                {
                    // The processor must exist before the timer is built because the timer's
                    // durations come from it.
                    _currentlyStartingOrStopping = true;
                    PrepareFeedbackProcessor(SessionInfo);
                    ResetAnnoations();

                    // Scrolling restarts from the top and _currentLine is reset to 0, so
                    // MarkPosition's line check starts from the first line.
                    _scrollingCanvasYOffset = 0;
                    ScrollToLine(0);

                    // Start the game
                    StartStopButton.IsStart = false;
                    StartStopButton.IsVisible = true;

                    // One pre-beat tick lasts a quarter note at the session BPM.
                    var preBeatTickInMilliseconds =
                        NoteProcessor.NoteDurationToMilliseconds(Duration.DQuarter.RatioToFullNote,
                            Duration.DQuarter,
                            SessionInfo.Bpm);
                    // One tick duration for each pre-beat.
                    var preBeatTimestamps = Enumerable.Repeat(preBeatTickInMilliseconds, SessionInfo.NumberOfPreBeats);

                    // Timer durations are the pre-beat ticks followed by every note duration, so
                    // the timer counts pre-beats before reaching the first note.
                    var noteDurations = preBeatTimestamps.Concat(_feedbackProcessor.NoteDurationsInMilliseconds);
                    _timer = new ScoreTimer(noteDurations, MarkPosition, preBeatTickInMilliseconds, MetronomeBeat,
                        SessionInfo.NumberOfPreBeats);

                    // The processor receives the timer before the metronome call, which is given
                    // the same timer and the MetronomeActive flag.
                    _feedbackProcessor?.Start(_timer);
                    _metronomePlayer?.PlayAndStartTimer(MetronomeActive, _timer);
                    _currentlyStartingOrStopping = false;
                }
                catch (Exception e)
                {
                    _currentlyStartingOrStopping = false;
                    HandleException(e, "Error while starting playing.",
                        ResxHelper.Localize("CanvasScoreSheetStartPlayingFailed"));
                }
        }

        private void StopPlaying()
        {
            // Runs only when IsPlaying is false; stopping disposes the timer, metronome and
            // processor of the session.
            if (!IsPlaying && !_currentlyStartingOrStopping)
                try
                {
                    _currentlyStartingOrStopping = true;
                    StartStopButton.IsStart = true;
                    StartStopButton.IsVisible = false;

                    // Timer is stopped first so no further MarkPosition or MetronomeBeat callbacks
                    // are raised while the players are torn down.
                    _timer?.Stop();
                    _timer?.Dispose();

                    _metronomePlayer?.Stop();
                    _metronomePlayer?.Dispose();

                    _feedbackProcessor?.Stop();
                    _feedbackProcessor?.Dispose();
                    _currentlyStartingOrStopping = false;
                }
                catch (Exception e)
                {
                    _currentlyStartingOrStopping = false;
                    HandleException(e, "Error while stopping playing.",
                        ResxHelper.Localize("CanvasScoreSheetStopPlayingFailed"));
                }
        }

        private void MetronomeBeat(int preBeatsLeft, int totalPreBeats)
        {
            StartStopButton.MetronomeTick(preBeatsLeft, totalPreBeats);
        }

        /*
         * Motivation: Property getters & setters
         */
        public static readonly BindableProperty SessionInfoProperty =
            BindableProperty.Create("SessionInfo", typeof(WelritoSessionInfo), typeof(CanvasScoreSheet),
                null, BindingMode.OneWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    if (newValue is WelritoSessionInfo sessionInfo)
                    {
                        var scoreSheet = (CanvasScoreSheet) bindable;
                        scoreSheet.SessionInfo = sessionInfo;
                    }
                });

        /*
         * Motivation: Property getters & setters
         */
        public WelritoSessionInfo SessionInfo
        {
            get => (WelritoSessionInfo) GetValue(SessionInfoProperty);
            set => SetValue(SessionInfoProperty, value);
        }

        /*
         * Motivation: Property getters & setters
         */
        public static readonly BindableProperty ShowAnnotationsProperty =
            BindableProperty.Create("ShowAnnotations", typeof(bool), typeof(CanvasScoreSheet),
                true, BindingMode.OneWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    if (newValue is bool show)
                    {
                        var scoreSheet = (CanvasScoreSheet) bindable;
                        scoreSheet.ShowAnnotations = show;
                        scoreSheet.SetShowAnnotations();
                    }
                });

        /*
         * Motivation: Property getters & setters
         */
        public bool ShowAnnotations
        {
            get => (bool) GetValue(ShowAnnotationsProperty);
            set => SetValue(ShowAnnotationsProperty, value);
        }

        /*
         * Motivation: Property getters & setters
         */
        public static readonly BindableProperty MetronomeActiveProperty =
            BindableProperty.Create("MetronomeActive", typeof(bool), typeof(CanvasScoreSheet),
                true, BindingMode.OneWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    if (newValue is bool active)
                    {
                        var scoreSheet = (CanvasScoreSheet) bindable;
                        scoreSheet.MetronomeActive = active;
                    }
                });

        /*
         * Motivation: Property getters & setters
         */
        public bool MetronomeActive
        {
            get => (bool) GetValue(MetronomeActiveProperty);
            set => SetValue(MetronomeActiveProperty, value);
        }

        /*
         * Motivation: Property getters & setters
         */
        public static readonly BindableProperty OnErrorOccuredCommandProperty =
            BindableProperty.Create(nameof(OnErrorOccuredCommand),
                typeof(ICommand),
                typeof(CanvasScoreSheet), null,
                BindingMode.OneWay);

        /*
         * Motivation: Property getters & setters
         */
        public ICommand OnErrorOccuredCommand
        {
            get => (ICommand) GetValue(OnErrorOccuredCommandProperty);
            set => SetValue(OnErrorOccuredCommandProperty, value);
        }

        /// <summary>
        /// Clears feedback annotations and the position mark from every entry before a new session.
        /// </summary>
        private void ResetAnnoations()
        {
            foreach (var entry in _entries)
            {
                entry.ClearAnnotation();
                entry.RemovePositionMark();
            }
        }

        /// <summary>
        /// Default constructor picks GPU or CPU rendering from the emulator flag and a CPU-fallback
        /// decision resolved from the Prism container.
        /// </summary>
        public CanvasScoreSheet() : this(new SKViewGpuCpuWrapper(App.IsAndroidEmulator,
            PrismApplicationBase.Current.Container.Resolve<ICpuFallbackManager>().HasToUseCpuFallback()))
        {
        }

        /// <summary>
        /// Takes the view wrapper from outside so the rendering backend can be chosen by the
        /// caller.
        /// </summary>
        public CanvasScoreSheet(ISKViewWrapper skViewWrapper)
        {
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.FillAndExpand;
            Padding = 0;
            Margin = 0;
            _skiaSharpView = skViewWrapper;
            _skiaSharpView.View.HorizontalOptions = LayoutOptions.FillAndExpand;
            _skiaSharpView.View.VerticalOptions = LayoutOptions.FillAndExpand;

            _skiaSharpView.EnableTouchEvents = true;
            // Touch events go through the registered touch-aware handlers first and then manual
            // scrolling.
            _skiaSharpView.Touch += SkiaSharpView_Touch;

            // Handling of SkiaSharpView specifics
            _skiaSharpView.PaintSurface += SkiaSharpView_PaintSurface;
            Content = _skiaSharpView.View;


            //Motivation: Init Start Stop Button
            StartStopButton = new CanvasStartStopButton()
            {
                DrawingSurfaceFormsHeight = (float) Height,
                IsStart = true,
            };
            // The start/stop button is the first touch handler, so taps on it never reach
            // scrolling. Its height is the view Height at construction time and is updated in
            // OnSizeAllocated and OnOrientationChanged.
            _touchAwareEventHandlers.Add(StartStopButton);
        }

        /// <summary>
        /// A new orientation changes Width, so all measures are re-laid out into lines of the new
        /// width.
        /// </summary>
        public void OnOrientationChanged(object sender, PageOrientationEventArgs pageOrientationEventArgs)
        {
            if (StartStopButton != null)
                StartStopButton.DrawingSurfaceFormsHeight = (float) Height;

            ResetScoreSheet();
        }

        public void ClearCache()
        {
            // Taken under the layout/paint lock so cached styles are never cleared in the middle
            // of a paint.
            lock (_scoreSheetLock)
            {
                StyleCache.ClearCache();
            }
        }

        private void SetShowAnnotations()
        {
            // Applied to the current entries only; ResetScoreSheet calls this again after it
            // builds new entries.
            foreach (var entry in _entries) entry.ShowAnnotations = ShowAnnotations;
        }

        /// <summary>
        ///     Event notification by the SkiaSharpView when the user touches it
        /// </summary>
        /// <param name="sender">reference to this SkiaSharpView, which is CanvasScoreSheet </param>
        /// <param name="e">touch event arguments describing the event</param>
        private void SkiaSharpView_Touch(object sender, SKTouchEventArgs e)
        {
            // Any stops at the first handler returning true, so later handlers and scrolling are
            // skipped for that event.
            if (_touchAwareEventHandlers.Any(handler =>
            {
                return handler.HandleEvent(sender, e);
            }))
            {
                e.Handled = true;
            }
            else if (HandleManualScrolling(e))
            {
                e.Handled = true;
            }
        }

        private bool HandleManualScrolling(SKTouchEventArgs e)
        {
            // Returns true when the event belongs to manual scrolling and should be marked
            // handled.
            switch (e.ActionType)
            {
                case SKTouchAction.Pressed:
                {
                    /*
                     * Case: Stop playing because of user scrolling intention
                     */
                    if (IsPlaying)
                    {
                        // A touch while playing only stops playback through the IsPlaying binding
                        // callback; no drag starts, and false leaves the event unhandled.
                        IsPlaying = false;
                    }
                    /*
                     * Case: Mark touch start and prepare manual scrolling by
                     */
                    else
                    {
                        // Starting a drag records the finger's Y so Moved events can compute
                        // deltas.
                        _manualScrollStart = e.Location.Y;
                        return true;
                    }

                    return false;
                }
                case SKTouchAction.Moved:
                {
                    // Delta is measured from the last recorded point, not the press point; a
                    // positive delta (finger moving down) scrolls up.
                    var delta = e.Location.Y - _manualScrollStart;
                    // When the boundary check clamps or resets the offset, this delta is dropped.
                    // With no press recorded, the check sees the -1 start and resets the offset to
                    // 0.
                    if (EnforceScrollBoundaries(delta))
                        return true;

                    // Offset grows when the finger moves up. The start is then moved to the
                    // current point, so the next delta is incremental.
                    _scrollingCanvasYOffset -= delta;
                    // offset the new position
                    _manualScrollStart = e.Location.Y;
                    return true;
                }
                case SKTouchAction.Released:
                {
                    // Only a drag in progress consumes the release; the start is returned to -1 so
                    // later Moved events cannot scroll.
                    if (CheckIfValueIsValid(_manualScrollStart))
                    {
                        _manualScrollStart = InvalidValue;
                        return true;
                    }

                    break;
                }
            }

            return false;
        }

        /// <summary>
        ///     Forces boundaries on this canvas' Y offset
        /// </summary>
        /// <param name="delta">Addition to _scrollingCanvasOffsetY which is checked for Boundary</param>
        /// <returns>True if the offset is within range and has been set. Or if its a scrolling event. False if it reset - outside of [0,..,max]</returns>
        private bool EnforceScrollBoundaries(float? delta)
        {
            // When playing, when no drag is in progress or a height is unknown, or when the whole
            // sheet fits on the canvas, the offset is reset to 0. This also happens when painting
            // calls this method with no drag active.
            if (IsPlaying || !CheckIfValueIsValid(_manualScrollStart) || !CheckIfValueIsValid(_scoreSheetHeight) ||
                !CheckIfValueIsValid(_canvasHeight) || _canvasHeight > _scoreSheetHeight)
            {
                _scrollingCanvasYOffset = 0;
                return true;
            }

            // The sheet may be pulled down by one line height above its top.
            var smallestOffset = -1 * _scoreLineHeight;
            // With a delta the prospective offset after subtracting it is tested; without one the
            // current offset is tested.
            var isBelowSmallestOffset = delta.HasValue
                ? (_scrollingCanvasYOffset - delta) < smallestOffset
                : _scrollingCanvasYOffset < smallestOffset;

            if (isBelowSmallestOffset)
            {
                _scrollingCanvasYOffset = smallestOffset;
                return true;
            }

            // The last line may be pulled up one line height past the bottom: with 10 lines of 252
            // px and a 1600 px canvas the limit is 2520 - 1600 + 252 = 1172.
            var largestOffset = _scoreSheetHeight - _canvasHeight + _scoreLineHeight;
            // With a delta only upward movement (delta < 0) is clamped, and only once the offset
            // has already reached the limit.
            var isAboveLargestOffset = delta.HasValue
                ? delta < 0 && _scrollingCanvasYOffset >= largestOffset
                : _scrollingCanvasYOffset >= largestOffset;


            if (isAboveLargestOffset)
            {
                _scrollingCanvasYOffset = largestOffset;
                return true;
            }

            return false;
        }

        /*
         * Motivation: Parsing the given ScoreSheet
         */
        private void AddMeasure(CanvasMeasure measure, DescriptiveCanvasMeasure prefixMeasure = null)
        {
            // Only records the measure; layout into lines happens in ResetScoreSheet.
            _measuresToPlace.Add((measure, prefixMeasure));
        }

        public void ResetScoreSheet()
        {
            // Held for the whole rebuild so painting never sees a half-built layout.
            lock (_scoreSheetLock)
            {
                _lastLine = null;
                _lastRegularMeasure = null;
                _scoreSheetHeight = InvalidValue;
                _scoreLineHeight = InvalidValue;
                _linesBuilder.Clear();

                // Every recorded measure is placed again in order; horizontal shrink from the
                // previous layout is undone first so fitting starts from the natural width.
                foreach (var (measure, prefixMeasure) in _measuresToPlace)
                {
                    measure.ResetHorizontalShrink();
                    PlaceMeasure(measure, prefixMeasure);
                }

                // The finished layout is published as new arrays and entries are flattened in line
                // order.
                _lines = _linesBuilder.ToArray();
                _entries = _lines
                    .SelectMany(l => l.Entries)
                    .ToArray();
                SetShowAnnotations();
            }
        }

        /// <summary>
        /// Custom recursion to do magic thing in order to not have to force boundaries and play nice with the architecture ._.
        /// </summary>
        private bool PlaceMeasure(CanvasMeasure measure, DescriptiveCanvasMeasure prefixMeasure = null)
        {
            // Places the measure on the current line. When there is no line or it does not fit, a
            // new line of the view's width is started, a copy of the prefix measure is placed
            // first, and the measure is tried again on that line without a prefix.
            if (_lastLine == null || !_lastLine.PlaceMeasureOnLine(measure, CustomScaleFactor))
            {
                // Further lines should not offer any free horizontal space. Remaining horizontal space on the last line should not be filled as it would look ugly.
                var newLine = new CanvasScoreLine((float) Width);
                // The new line becomes the fill target for all following measures.
                _lastLine = newLine;
                _linesBuilder.Add(newLine);

                //If there is a descriptive element at hand, put it at the beginning of the next line
                if (prefixMeasure != null) newLine.PlaceMeasureOnLine(new DescriptiveCanvasMeasure(prefixMeasure), CustomScaleFactor);

                //Assumedly the measure that was about to overflow onto the second line is to be placed on the second, previously prepared new line
                return PlaceMeasure(measure);
            }

            // Only regular measures take part in the predecessor/successor chain; descriptive
            // prefix measures do not.
            switch (measure)
            {
                case RegularCanvasMeasure regularMeasure:
                {
                    // Links regular measures into a chain across lines in placement order.
                    // ResetScoreSheet clears _lastRegularMeasure, so each layout starts a new chain.
                    if (_lastRegularMeasure != null)
                        _lastRegularMeasure.SuccessorRegularMeasure = regularMeasure;

                    regularMeasure.PredecessorRegularMeasure = _lastRegularMeasure;
                    _lastRegularMeasure = regularMeasure;
                    break;
                }   
            }

            // Each measure keeps a reference to the line it ended up on.
            measure.Line = _lastLine;
            return true;
        }

        private void MarkPosition(int index)
        {
            // Walks the entries of regular measures line by line, counting from 0, to find the
            // entry at index. It also tracks the entry just before it and the line it lies on.
            var globalNoteIterator = 0;
            Entry.CanvasEntry previousEntry = null;
            Entry.CanvasEntry previousPreviousEntry = null;
            var lineIterator = -1;
            var found = false;
            foreach (var line in _lines)
            {
                lineIterator++;

                foreach (var regMeasure in line.RegularMeasures)
                {
                    foreach (var entry in regMeasure.Entries)
                    {
                        // The matching entry ends up in previousPreviousEntry and the one visited
                        // just before it in previousEntry.
                        if (globalNoteIterator++ == index)
                        {
                            previousPreviousEntry = entry;
                            found = true;
                            break;
                        }
                        else
                        {
                            previousEntry = entry;
                        }
                    }

                    if (found)
                        break;
                }

                if (found)
                    break;
            }

            // The mark moves from the previous entry to the current one. If index is beyond the
            // last entry, only the last entry loses its mark and lineIterator ends on the last
            // line.
            previousEntry?.RemovePositionMark();
            previousPreviousEntry?.SetPositionMark();

            // takes the height of the screen in percent and returns the number of lines that fit in that
            var heightInPercent = (int) ((Height / FormsSingleLineHeight) / CustomScaleFactor) - 1;
            // The line count is clamped to 1..3. Height 700 at scale 0.75 gives (int)(700 / 168 /
            // 0.75) - 1 = 5 - 1 = 4, clamped to 3.
            if (heightInPercent < 1)
                heightInPercent = 1;
            else if (heightInPercent > 3)
                heightInPercent = 3;

            if (_currentLine != lineIterator && lineIterator % heightInPercent == 0) ScrollToLine(lineIterator);
        }
        
        private void ScrollToLine(int lineToScrollTo)
        {
            // Offset of the target line in canvas pixels; before the first paint
            // _displayScaleFactor is 0, so the target is 0.
            _currentLine = lineToScrollTo;
            var newScrollingCanvasYOffset = FormsSingleLineHeight * lineToScrollTo * _displayScaleFactor *
                                            CustomScaleFactor;

            /*
             * Animate scrolling to position by raising the offset to be set gradually near the end.
             * Nonlinear to smooth it out.
             */
            var numberOfSteps = 60;
            // start is the current offset and end is the distance to travel, as the easing
            // function expects a change, not a target.
            var start = _scrollingCanvasYOffset;
            var end = newScrollingCanvasYOffset - start;
            // The animation runs on a background task and writes the offset directly; each paint
            // reads whatever value is current.
            Task.Run(async () =>
            {
                var first = true;
                for (var i = 0; i < numberOfSteps; i++)
                {
                    // The first step is applied immediately; each later step waits 1000 / 30 = 33
                    // ms, so 60 steps take about two seconds.
                    if (first)
                        first = false;
                    else
                        await Task.Delay(1000 / FramesPerSecond);
                    // For start 0 and distance 1000, step 0 gives about 0.5, step 30 gives 500 and
                    // step 59 gives about 999.4.
                    _scrollingCanvasYOffset = ExponentialEasingInOut(i, start, end, numberOfSteps);
                }
            });
        }

        /// <summary>
        /// Exponential ease in/out: in the first half endValue / 2 times 2^(10(t-1)), in the second
        /// half endValue / 2 times (2 - 2^(-10t)), both added to startValue.
        /// </summary>
        private float ExponentialEasingInOut(float time, float startValue, float endValue, float duration)
        {
            // Time is scaled so that half the duration equals 1, splitting the curve at its
            // midpoint.
            time /= duration / 2;
            if (time < 1) return endValue / 2 * (float) Math.Pow(2, 10 * (time - 1)) + startValue;
            time--;
            return endValue / 2 * (-(float) Math.Pow(2, -10 * time) + 2) + startValue;
        }

        /// <summary>
        ///     The heart of this UI component - DRAW!
        /// </summary>
        /// <param name="sender">this SkiaSharpView, which is CanvasScoreSheet</param>
        /// <param name="args">arguments with the information required to draw e.g. the Canvas</param>
        private void SkiaSharpView_PaintSurface(object sender, PaintSurfaceEventArgs args)
        {
            // Painting holds the same lock as layout and cache clearing, so a re-layout cannot
            // swap _lines during a frame.
            lock (_scoreSheetLock)
            {
                // Paint requests outside an active draw loop draw nothing and leave the canvas
                // untouched.
                if (IsDrawing())
                    try
                    {
                        _canvasHeight = args.CanvasSize.Height;
                        var canvas = args.Canvas;
                        canvas.Clear(ColorLoader.White.SKColor);

                        // Canvas pixels per Forms unit: a 1080 px wide canvas on a 360 unit wide
                        // view gives 3.
                        _displayScaleFactor = args.CanvasSize.Width / (float) Width;

                        // With scale 3 and custom scale 0.75 the first line starts 60 * 3 * 0.75 =
                        // 135 px down.
                        var initialY =
                            FormsInitialY * _displayScaleFactor * CustomScaleFactor;

                        // Local copy so the whole frame uses one offset even if the scroll
                        // animation or a touch updates the field meanwhile.
                        var scrollingCanvasYOffset = _scrollingCanvasYOffset;

                        // Line height is recomputed lazily after it was invalidated: 168 * 3 *
                        // 0.75 = 378 px.
                        if (!CheckIfValueIsValid(_scoreLineHeight))
                            _scoreLineHeight = FormsSingleLineHeight * _displayScaleFactor * CustomScaleFactor;
                        // Sheet height depends on the line height and line count; once recomputed
                        // the offset is checked against the new bounds.
                        if (!CheckIfValueIsValid(_scoreSheetHeight))
                        {
                            _scoreSheetHeight = _lines.Length * _scoreLineHeight;
                            EnforceScrollBoundaries(null);
                        }

                        if (_skiaSharpView.UseEmulator) DrawEmulatorHint(new DrawInfo(0, 0, _displayScaleFactor, CustomScaleFactor, canvas));

                        //estimate the first and last visible line
                        var upperBoundary = _scoreLineHeight * TopEstimatedLineOverlap;
                        var lowerBoundary = _scoreLineHeight * BottomEstimatedLineOverlap;
                        var adaptedStart = initialY - scrollingCanvasYOffset;
                        int first;
                        // With offset 1000: adaptedStart = 135 - 1000 = -865 and first =
                        // (int)((-865 + 75.6) * -1 / 378) = 2, whose top is 109 px above the
                        // canvas and so still partly visible.
                        if (adaptedStart >= 0)
                            first = 0;
                        else
                            first = (int) ((adaptedStart + upperBoundary) * -1 / _scoreLineHeight);

                        // Continuing the example with a 1600 px canvas: (int)((1600 + 415.8) /
                        // 378) = 5, so last = min(8, line count - 1). With no lines last is -1 and
                        // nothing is drawn.
                        var last = (int) ((Math.Min(first +
                                                    (int)((args.CanvasSize.Height + lowerBoundary) / _scoreLineHeight) + 1,
                                           _lines.Length - 1)));
                        for (var index = first; index <= last; index++)
                        {
                            var line = _lines[index];
                            // Each line is drawn at its own vertical offset from adaptedStart.
                            var offset = adaptedStart + _scoreLineHeight * index;
                            IDrawInfo drawInfo = new DrawInfo(0, offset, _displayScaleFactor, CustomScaleFactor, canvas);
                            line.Draw(drawInfo);
                            offset += _scoreLineHeight;
                        }

                        // The button is drawn last so it stays on top of the score.
                        StartStopButton.Draw(new DrawInfo(0, 0, _displayScaleFactor, CustomScaleFactor, canvas));
                    }
                    catch (Exception e)
                    {
                        // Drawing failures are collected rather than reported one by one; the
                        // count is not reset by successful frames.
                        _dirtyExceptionAggregator.Add(e);

                        // On the third collected failure all of them are reported through
                        // HandleException, which stops playback and drawing.
                        if (_dirtyExceptionAggregator.Count >= 3)
                        {
                            HandleException(new AggregateException(_dirtyExceptionAggregator),
                                "Error while painting surface.",
                                ResxHelper.Localize("CanvasScoreSheetActivatingFailed"));
                            _dirtyExceptionAggregator.Clear();
                        }
                    }
            }
        }

        private void DrawEmulatorHint(DrawInfo drawInfo)
        {
            // Width-only measurement passes draw nothing.
            if (drawInfo.CalculateWidthOnly) return;

            // The red hint paint is created once and then reused from the style cache under its
            // own key.
            var hintStyle = StyleCache.GetStyle(StyleCacheKey.CpuHint, drawInfo, () =>
            {
                // This assignment is ok, as it is technically 'published' by the return
                return new SKPaint {Color = ColorLoader.Red.SKColor, TextSize = 20};
            });

            drawInfo.Canvas.DrawText("Using CPU for rendering because running in emulator",
                drawInfo.ScaleWithHorizontalAdaption(3), drawInfo.ScaleWithoutAdaption(15), hintStyle);
        }

        /*
         * This method prepares the given score (taken from the messaging center) and prepares it to be drawn by the drawing methods.
         * It also prepares the player, the lines and everything else that's necessary.
         */
        private void ProvideScore(Score score)
        {
            // Both lists are cleared before mapping; an empty score returns early without
            // re-layout, so the previously published lines and entries stay.
            _linesBuilder.Clear();
            _measuresToPlace.Clear();

            // Measures are read in score order from the mapped model.
            var processableScore = ScoreMapper.FromMusicXmlModel(score);

            // Running key, time signature and clef, starting from the first measure; each later
            // measure is compared with them.
            var firstMeasure = processableScore.FirstOrDefault();
            var keyInfo = new KeyInfo(0, KeyType.Major);
            var barInfo = new BarInfo(0, 0);
            // The code below runs only when the score has at least one measure.
            if (firstMeasure == null) return;
            {
                keyInfo = firstMeasure.KeyInfo;
                barInfo = firstMeasure.BarInfo;
                // The opening prefix shows clef, time signature and full key signature.
                var clef = AKUtil.MapClef(firstMeasure.ClefInfo);
                var keySignatureEntries = KeySignatureGenerator.GetKeySignatureEntries(keyInfo.Fifths, clef);
                var prefixMeasure = new DescriptiveCanvasMeasure(clef,
                    barInfo.Numerator,
                    barInfo.Denominator, keySignatureEntries);
                // Prefix repeated at the start of a wrapped line: clef and full key signature, no
                // time signature.
                var ignoreEmptyPrefixMeasure = new DescriptiveCanvasMeasure(clef,
                    null,
                    null, keySignatureEntries);
                AddMeasure(prefixMeasure);

                // The first measure matches its own running state, so it gets no second prefix.
                foreach (var measureInfo in processableScore)
                {
                    var clefOfMeasure = AKUtil.MapClef(measureInfo.ClefInfo);
                    // Any change in key, time signature or clef inserts a change prefix before the
                    // measure.
                    var hasKeyChanged = !keyInfo.Equals(measureInfo.KeyInfo);
                    var hasBarInfoChanged = !barInfo.Equals(measureInfo.BarInfo);
                    var hasClefChanged = !clef.Equals(clefOfMeasure);

                    if (hasBarInfoChanged || hasKeyChanged || hasClefChanged)
                    {
                        // The prefix shows the new clef only if the clef changed; otherwise the
                        // current clef is repeated.
                        var clefToUse = hasClefChanged ? clefOfMeasure : clef;
                        int? numerator = null;
                        int? denominator = null;
                        // With no key change, the change prefix carries no accidentals. The notes
                        // that follow are still written against the full current key signature.
                        var changeEntries = new (Accidental, int)[0];

                        // Accidentals in the change prefix come from the old and new fifths,
                        // spelled in the clef being shown.
                        if (hasKeyChanged)
                            changeEntries = KeySignatureGenerator.GetKeySignatureChangeEntries(keyInfo.Fifths,
                                measureInfo.KeyInfo.Fifths, clefToUse);

                        // The time signature appears in the prefix only when it changed; otherwise
                        // numerator and denominator stay null.
                        if (hasBarInfoChanged)
                        {
                            numerator = measureInfo.BarInfo.Numerator;
                            denominator = measureInfo.BarInfo.Denominator;
                        }

                        prefixMeasure = new DescriptiveCanvasMeasure(clefToUse,
                            numerator,
                            denominator, changeEntries);
                        // The line-start prefix is rebuilt for the new key and clef so wrapped
                        // lines after the change show the current full key signature.
                        ignoreEmptyPrefixMeasure = new DescriptiveCanvasMeasure(clefToUse,
                            null,
                            null, KeySignatureGenerator.GetKeySignatureEntries(measureInfo.KeyInfo.Fifths, clefToUse));

                        AddMeasure(prefixMeasure);

                        // Running state is updated after the prefixes are built because the change
                        // entries are computed from the old key.
                        barInfo = measureInfo.BarInfo;
                        keyInfo = measureInfo.KeyInfo;
                        clef = AKUtil.MapClef(measureInfo.ClefInfo);
                        // From here on, notes are spelled against the full key signature of the
                        // current key and clef.
                        keySignatureEntries = KeySignatureGenerator.GetKeySignatureEntries(keyInfo.Fifths, clef);
                    }

                    // Each score measure becomes one regular measure, filled with rests and notes
                    // in order.
                    var measure = new RegularCanvasMeasure(measureInfo.HasPrefixSpace);

                    // A fresh list per measure, so accidentals collected while creating notes do
                    // not carry across barlines.
                    var calculatedAccidentalsCurrentlyInMeasure =
                        new List<(Accidental accidental, int noteIndexInMeasure)>();
                    foreach (var note in measureInfo.Notes)
                        if (note.IsRest)
                            measure.CreateRest(note);
                        else
                            measure.CreateNote(note, clef, keySignatureEntries,
                                calculatedAccidentalsCurrentlyInMeasure);

                    // Entries must be finished before the measure is recorded for layout.
                    measure.FinishEntries();
                    // Every regular measure carries the current line-start prefix in case it wraps
                    // onto a new line.
                    AddMeasure(measure, ignoreEmptyPrefixMeasure);
                }

                // Lays out all recorded measures and publishes the new lines and entries.
                ResetScoreSheet();
            }
        }

        private void HandleFeedbackReceived(int noteIndex, NoteFeedback feedback)
        {
            // noteIndex addresses the flattened _entries array directly, so it must follow the
            // same order as the processor's notes.
            var displayedNote = _entries[noteIndex];
            // Entries that are neither notes nor rests get no annotation.
            switch (displayedNote)
            {
                case null: return;

                case CanvasNote canvasNote:

                    // Intonation and rhythm annotations are independent; categories with no case
                    // here leave that part unannotated.
                    switch (feedback.IntonationFeedback.FeedbackCategory)
                    {
                        case IntonationFeedbackCategory.CorrectIntonation:
                            canvasNote.AnnotateIntonationCorrect();
                            break;
                        case IntonationFeedbackCategory.NotCaptured:
                            canvasNote.AnnotateIntonationFailed();
                            break;
                        case IntonationFeedbackCategory.PlayedToHighAboveTolerance:
                            canvasNote.AnnotateHighSevereWrongIntonation();
                            break;
                        case IntonationFeedbackCategory.PlayedToLowAboveTolerance:
                            canvasNote.AnnotateLowSevereWrongIntonation();
                            break;
                        case IntonationFeedbackCategory.PlayedToHighUnderTolerance:
                            canvasNote.AnnotateHighSlightWrongIntonation();
                            break;
                        case IntonationFeedbackCategory.PlayedToLowUnderTolerance:
                            canvasNote.AnnotateLowSlightWrongIntonation();
                            break;
                    }

                    switch (feedback.RhythmFeedback.FeedbackCategory)
                    {
                        case RhythmFeedbackCategory.CorrectRhythm:
                            canvasNote.AnnotateRythmCorrect();
                            break;
                        case RhythmFeedbackCategory.PlayedTooLateAboveTolerance:
                            canvasNote.AnnotateRythmLate();
                            break;
                        case RhythmFeedbackCategory.PlayedTooEarlyAboveTolerance:
                            canvasNote.AnnotateRythmEarly();
                            break;
                        case RhythmFeedbackCategory.NotCaptured:
                            canvasNote.AnnotateRythmFailed();
                            break;
                    }

                    break;

                case CanvasRest canvasRest:

                    // For a rest, RestSuccess adds no annotation, CorrectIntonation marks it
                    // correct and every other category marks it failed.
                    if (!feedback.IntonationFeedback.FeedbackCategory.Equals(IntonationFeedbackCategory.RestSuccess))
                    {
                        if (!feedback.IntonationFeedback.FeedbackCategory.Equals(IntonationFeedbackCategory.CorrectIntonation))
                        {
                            canvasRest.AnnotateIntonationFailed();
                        }
                        else
                        {
                            canvasRest.AnnotateIntonationCorrect();
                        }
                    }

                    break;
            }
        }

        /*
         * Disposing... :/
         */
        public void Dispose()
        {
            // Stops the session through the IsPlaying binding callback, ends the draw loop and
            // then releases the Skia view.
            IsPlaying = false;
            Deactivate();
            _skiaSharpView.Dispose();
        }

        /*
         * Override some methods and other stuff
         */
        protected override void OnSizeAllocated(double width, double height)
        {
            // Keeps the button's drawing height in step with the allocated size.
            base.OnSizeAllocated(width, height);
            if (StartStopButton != null) StartStopButton.DrawingSurfaceFormsHeight = (float) height;
        }

        /*
         * Interface methods
         */
        public void InvalidateSurface()
        {
            // Forwards to the wrapped view to request a new paint.
            _skiaSharpView.InvalidateSurface();
        }

        /// <summary>
        /// Forwards the registration notice to the wrapped view.
        /// </summary>
        public void SkiaComponentRegistered()
        {
            _skiaSharpView.SkiaComponentRegistered();
        }
    }
}

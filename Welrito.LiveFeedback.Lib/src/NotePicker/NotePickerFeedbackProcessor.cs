/*
 * Scores live pitch against a chosen sequence of score notes, one note at a time, and moves on
 * when a note is held in tune for its written duration. Each PitchProcessor result is wrapped as
 * an action in a blocking queue and run on a single consumer task. OnPitchReceived therefore
 * updates the frequency windows, stopwatches and note position in arrival order. Each record is
 * smoothed, averaged over a short window and compared with the target in cents. Stable in-tune
 * input adds progress, sustained off-pitch input fails the note, and unstable input fades out and
 * resets progress, with events reporting each step. Start must run before records can be queued,
 * and one-shot timers block input during playback and after a failure.
 */
using System;

using System.Collections.Concurrent;

using System.Collections.Generic;

using System.Diagnostics;

using System.Linq;

using System.Threading;

using System.Threading.Tasks;

using System.Timers;

using NLog;

using Welrito.Common;

using Welrito.LiveFeedback.Lib.Api;

using Welrito.LiveFeedback.Lib.Helper;

using Welrito.LiveFeedback.Lib.Intonation;

using Welrito.LiveFeedback.Lib.Rhythm;

using Welrito.LiveFeedback.Lib.Timers;

using Welrito.PitchDetector.Lib.Pitch;

using Welrito.ScoresParser.Lib.Domain;

using Welrito.ScoresParser.Lib.Processing;



namespace Welrito.LiveFeedback.Lib.NotePicker;



public class NotePickerFeedbackProcessor : IAsyncDisposable

{

	public delegate void NoteFailed(NoteFailDirection direction);



	public delegate void NoteFeedbackReceived(int noteIndex, NotePickerNoteFeedback feedback);



	public delegate void NoteHintChanged(int? midiNoteHint, int targetMidiNote);



	public delegate void NoteProgressUpdated(float progress, bool correct);



	public delegate void NotePassed();



	public delegate void PositionReset();



	public delegate void ProcessingDone(FeedbackProcessingDoneEventArgs feedbackProcessingDoneEventArgs);



	public delegate void SpotlightEnabled();



	public delegate void SpotlightDisabled();



	public delegate void FadeoutStarted(TimeSpan duration);



	public delegate void FadeoutReset();



	public event NoteFeedbackReceived? FeedbackReceived;



	public event ProcessingDone? OnProcessingDone;



	public event NoteHintChanged? OnNoteHintChanged;



	public event NoteProgressUpdated? OnNoteProgressUpdated;



	public event NoteFailed? OnNoteFailed;



	public event PositionReset? OnPositionReset;



	public event NotePassed? OnNotePassed;



	public event SpotlightEnabled? OnSpotlightEnabled;



	public event SpotlightDisabled? OnSpotlightDisabled;



	public event FadeoutStarted? OnFadeoutStarted;



	public event FadeoutReset? OnFadeoutReset;



	/// <summary>
	/// Measures in-tune time on the current note. It is stopped rather than reset when the pitch
	/// drifts, so progress carries across short interruptions until a failure, position reset or
	/// note change resets it.
	/// </summary>
	private readonly Stopwatch noteDurationTimer = new();



	/// <summary>
	/// Measures how long off-pitch (Nok) input has lasted. It is reset whenever an in-tune or
	/// unstable record arrives, so only an unbroken Nok stretch can reach SpotlightDelayAsTimeSpan.
	/// </summary>
	private readonly Stopwatch spotlightTimer = new();



	/// <summary>
	/// Measures how long input has been unstable or silent. It is reset by any stable record,
	/// whether in tune or Nok.
	/// </summary>
	private readonly Stopwatch positionResetTimer = new();



	private static readonly NLog.Logger Logger = LogManager.GetCurrentClassLogger();



	/// <summary>
	/// Length of the unbroken Nok stretch after which the note fails.
	/// </summary>
	private static readonly TimeSpan SpotlightDelayAsTimeSpan = TimeSpan.FromMilliseconds(800);



	/// <summary>
	/// Length of unstable input after which progress resets. The same value is passed to
	/// OnFadeoutStarted, so the fadeout ends as the reset fires.
	/// </summary>
	private static readonly TimeSpan BufferResetAsTimeSpan = TimeSpan.FromMilliseconds(1_300);



	/// <summary>
	/// Input stays blocked for this long after a failure, before progress is reset.
	/// </summary>
	private static readonly TimeSpan PositionResetDelayAsTimeSpan = TimeSpan.FromMilliseconds(1_500);



	/// <summary>
	/// Delay of the one-shot timer that raises OnSpotlightEnabled.
	/// </summary>
	private static readonly TimeSpan FadeOutAsTimeSpan = TimeSpan.FromMilliseconds(5_000);



	private readonly NotePickerLiveFeedback liveFeedback;



	private readonly List<double> targetNoteFrequencies;



	private readonly PitchProcessor pitchProcessor;



	private readonly WelritoSessionInfo sessionInfo;



	/// <summary>
	/// Window length in records. One fifth of the records per second makes the window cover about
	/// 200 ms; for example, 100 records per second gives 20 entries.
	/// </summary>
	private readonly int feedbackQueueCapacity;



	private readonly double instrumentPitch;



	private readonly List<int> noteIndices;



	private readonly INotePlayer notePlayer;



	private readonly List<float> targetNoteDurations;



	/// <summary>
	/// Fixed-length sliding window of smoothed frequencies. Each record is enqueued and the oldest
	/// is dequeued, so the length stays feedbackQueueCapacity.
	/// </summary>
	private Queue<double> calculationQueue;



	/// <summary>
	/// Last three raw pitches, kept at length 3 in the same way, for outlier smoothing.
	/// </summary>
	private Queue<double> smoothingQueue;



	private Task? consumerTask;



	private BlockingCollection<Action>? feedbackCalculationQueue;



	private CancellationTokenSource? cancellationTokenSource;



	/// <summary>
	/// Ensures OnProcessingDone is raised at most once per run, whether the run finishes or fails.
	/// </summary>
	private bool done;



	/// <summary>
	/// Index into the score's notes, reported with FeedbackReceived; currentNotePosition is the
	/// position within noteIndices.
	/// </summary>
	private int currentNoteIndex;



	private int currentNotePosition;



	private double targetNoteFrequency;



	private int targetNote;



	/// <summary>
	/// Set once RhythmFeedback finds an onset or offset in the window, and cleared only when a note
	/// completes. A new note therefore needs a fresh onset before it can be scored.
	/// </summary>
	private bool noteOnsetDetected;



	/// <summary>
	/// Nearest MIDI note of the current stable average; null while input is not stable.
	/// </summary>
	private int? noteHint;



	private float targetNoteDuration;



	private System.Timers.Timer? notePlaybackTimer;



	private System.Timers.Timer? failureTimer;



	private System.Timers.Timer? spotlightDelayTimer;



	private bool isFadingOut;



	/// <summary>
	/// While set, OnPitchReceived drops records. It is written from timer threads, hence volatile.
	/// </summary>
	private volatile bool inputBlocked;



	/// <summary>
	/// Builds one target frequency and one duration per score note, indexed by score note. Rests
	/// get 1 Hz, the same placeholder used for silence. An empty noteIndices makes SetNote throw
	/// here; the exception is logged and rethrown.
	/// </summary>
	public NotePickerFeedbackProcessor(IMicrophoneInterface microphoneInterface,

		                               WelritoSessionInfo welritoSessionInfo,

		                               IList<MeasureInfo> measures,

		                               List<int> noteIndices,

		                               INotePlayer notePlayer)
	{

		try

		{

			sessionInfo = new WelritoSessionInfo(welritoSessionInfo);

			feedbackQueueCapacity = welritoSessionInfo.PitchRecordsPerSecond / 5;

			pitchProcessor = new PitchProcessor(microphoneInterface, welritoSessionInfo, true);

			// Results go to OnNewResult, which only queues them. They are processed once Start has
			// created the queue.
			pitchProcessor.ResultReceived += OnNewResult;

			liveFeedback = new NotePickerLiveFeedback();

			this.noteIndices = noteIndices;

			this.notePlayer = notePlayer;

			instrumentPitch = welritoSessionInfo.InstrumentPitch;

			var frequencyCalculator = new FrequencyCalculator(welritoSessionInfo.InstrumentPitch,

				                          welritoSessionInfo.InstrumentTransposition);

			targetNoteFrequencies = [..measures.SelectMany(m => m.Notes)

			                                   .Select(

				                                   n =>

				                                   {

					                                   if (n.IsRest)

					                                   {

						                                   return 1;

					                                   }



					                                   return frequencyCalculator.CalculateFrequency(n.Pitch.Octave,

						                                   n.Pitch.Step,

						                                   n.Pitch.Alter);

				                                   })];



			var noteDurationsInMilliseconds = NoteProcessor.GetNoteDurationsInMilliseconds(measures,

				                                  welritoSessionInfo.Bpm,

				                                  welritoSessionInfo.BeatDuration);



			targetNoteDurations = [..noteDurationsInMilliseconds.Select(d => (float)d)];



			currentNotePosition = 0;



			// Seeds both windows with the silence placeholder.
			ResetBuffers(1.0);



			SetNote(noteIndices[currentNotePosition]);

		}

		catch (Exception e)

		{

			Logger.Error(e, "Error while initializing note picker feedback processor.");

			throw;

		}

	}



	public void PlayCurrentNote()

	{

		try

		{

			// Replacing a pending timer keeps only one playback block in flight.
			notePlaybackTimer?.Stop();

			notePlaybackTimer?.QuietDispose();

			inputBlocked = true;



			notePlayer?.Play(targetNote, 2_000);



			// Input stays blocked for 3 s. Records captured while the played note sounds are
			// dropped until OnNotePlaybackTimerElapsed clears the block.
			notePlaybackTimer = new System.Timers.Timer { Interval = 3_000, AutoReset = false };

			notePlaybackTimer.Elapsed += OnNotePlaybackTimerElapsed;

			notePlaybackTimer?.Start();

		}

		catch (Exception e)

		{

			Logger.Error(e, "Error while playing note picker note.");

			notePlaybackTimer?.QuietDispose();

		}

	}



	private void ResetBuffers(double targetNoteHintFrequency)

	{

		// The window is seeded with one value so that averages and deviations stay defined before
		// real pitches arrive.
		calculationQueue = new Queue<double>(Enumerable.Repeat(targetNoteHintFrequency,

			feedbackQueueCapacity));



		smoothingQueue = new Queue<double>(Enumerable.Repeat(targetNoteHintFrequency, 3));

	}



	private void SetNote(int index)

	{

		currentNoteIndex = index;

		targetNoteFrequency = targetNoteFrequencies[index];

		targetNoteDuration = targetNoteDurations[index];

		targetNote = MidiUtil.GetNearestMidiNoteFromPitch(targetNoteFrequency, instrumentPitch);

	}



	private double SmoothOutliers(float pitch)

	{

		smoothingQueue.Enqueue(pitch);

		smoothingQueue.Dequeue();



		// Takes one representative value from the last three pitches, which damps single-record
		// jumps.
		return VectorProcessor.GetRepresentativeFromTriplet(smoothingQueue.ToArray());

	}



	private bool IsARest(List<double> data)

	{
		// Returns true when any onset or offset is found in the window. The caller uses this only
		// to set noteOnsetDetected.
		var (onsets, offsets) = RhythmFeedback.CalculateOnsetAndOffsetIndices(data);




		return onsets.Count + offsets.Count > 0;

	}



	private void OnPitchReceived(PitchTracker.PitchRecord record)

	{

		if (inputBlocked)

		{

			ClearNoteHint();



			return;

		}



		// Every selected note already has feedback; further records are ignored.
		if (liveFeedback.NoteFeedbackCount == noteIndices.Count)

		{

			return;

		}



		try

		{

			// Pitches below 1 Hz, including 0 for no pitch, become the 1.0 silence placeholder.
			var pitch = (int)record.Pitch == 0 ? 1.0f : record.Pitch;

			var smoothedFrequency = SmoothOutliers(pitch);



			calculationQueue.Enqueue(smoothedFrequency);

			calculationQueue.Dequeue();

			var baseValue = calculationQueue.ToList();

			var averageFrequency = baseValue.Average();

			var centDeviationValues = VectorProcessor.CalculateCentDeviationVector(baseValue, targetNoteFrequency);



			if (IsARest(baseValue))

			{

				noteOnsetDetected = true;

			}



			// The input counts as stable when the cent spread of the window is at most 25, an
			// onset has been seen, and the average is above 1.0. The last test excludes a window
			// holding only silence placeholders.
			if (VectorProcessor.SampleStandardDeviation(centDeviationValues) <= 25

			    && noteOnsetDetected

			    && averageFrequency > 1.0)

			{

				UpdateNoteHint(averageFrequency);



				if (isFadingOut)

				{

					OnFadeoutReset?.Invoke();

					isFadingOut = false;

				}



				var noteFeedback = new NotePickerNoteFeedback(centDeviationValues, sessionInfo);

				noteFeedback.CalculateScores();



				var feedbackCategory = noteFeedback.IntonationFeedback.FeedbackCategory;



				// Any category other than Nok and Undefined counts as in tune.
				if (feedbackCategory is not IntonationFeedbackCategory.Nok and not IntonationFeedbackCategory.Undefined)

				{

					DisableSpotlight();

					spotlightTimer.Reset();

					positionResetTimer.Reset();



					if (!noteDurationTimer.IsRunning)

					{

						noteDurationTimer.Start();

					}



					// Progress is the in-tune time divided by the written duration, capped at 1.
					// Example: with a 500 ms note and 250 ms elapsed, progress is 0.5.
					var progress = MathF.Min(1.0f, noteDurationTimer.ElapsedMilliseconds / targetNoteDuration);

					OnNoteProgressUpdated?.Invoke(progress, true);



					if (progress >= 1.0f)

					{

						OnNotePassed?.Invoke();

						CompleteNote(noteFeedback, averageFrequency);

					}



					return;

				}



				// Undefined leaves every timer and the spotlight as they are.
				if (feedbackCategory != IntonationFeedbackCategory.Nok)

				{

					return;

				}



				// Stopping without resetting keeps the earned progress, which is reported with
				// correct set to false.
				noteDurationTimer.Stop();

				positionResetTimer.Reset();



				var failedProgress = MathF.Min(1.0f, noteDurationTimer.ElapsedMilliseconds / targetNoteDuration);

				OnNoteProgressUpdated?.Invoke(failedProgress, false);



				if (!spotlightTimer.IsRunning)

				{

					spotlightTimer.Start();

				}



				if (spotlightTimer.Elapsed >= SpotlightDelayAsTimeSpan)

				{

					spotlightTimer.Reset();

					noteDurationTimer.Reset();



					// noteHint was just set by UpdateNoteHint, so the comparison uses the current
					// average. An equal MIDI note is reported as TooHigh.
					var failDirection = noteHint < targetNote

						                    ? NoteFailDirection.TooLow

						                    : NoteFailDirection.TooHigh;



					OnNoteFailed?.Invoke(failDirection);

					// Blocks input for PositionResetDelayAsTimeSpan; progress is reset when that
					// timer fires.
					StartFailureTimer();

				}



				StartSpotlightDelayTimer();



				return;

			}



			// From here on the input is unstable or silent.
			noteDurationTimer.Stop();

			spotlightTimer.Reset();

			ClearNoteHint();



			if (!positionResetTimer.IsRunning)

			{

				positionResetTimer.Start();

			}



			// OnFadeoutStarted fires once per unstable stretch. A later stable record clears
			// isFadingOut and raises OnFadeoutReset.
			if (!isFadingOut)

			{

				isFadingOut = true;

				OnFadeoutStarted?.Invoke(BufferResetAsTimeSpan);

			}



			if (positionResetTimer.Elapsed >= BufferResetAsTimeSpan)

			{

				positionResetTimer.Reset();

				noteDurationTimer.Reset();



				OnPositionReset?.Invoke();

				OnNoteProgressUpdated?.Invoke(0.0f, false);

			}



			StartSpotlightDelayTimer();

		}

		catch (Exception e)

		{

			// Only the first exception is reported, and the consumer keeps running afterwards.
			if (!done)

			{

				done = true;

				var eventArgs = new FeedbackProcessingDoneEventArgs(liveFeedback,

					                sessionInfo.EntryId,

					                sessionInfo.Bpm,

					                e);



				OnProcessingDone?.Invoke(eventArgs);

			}
		}
	}



	private void StartSpotlightDelayTimer()

	{

		// The spotlight timer is never restarted while it exists, even after it has fired. Only
		// DisableSpotlight clears it, after an in-tune record.
		if (spotlightDelayTimer is not null)

		{

			return;

		}



		spotlightDelayTimer = new System.Timers.Timer(FadeOutAsTimeSpan.TotalMilliseconds);

		spotlightDelayTimer.AutoReset = false;

		spotlightDelayTimer.Elapsed += OnSpotlightDelayTimerElapsed;

		spotlightDelayTimer.Start();

	}



	private void DisableSpotlight()

	{

		// OnSpotlightDisabled fires only when a spotlight timer was started.
		if (spotlightDelayTimer is null)

		{

			return;

		}



		OnSpotlightDisabled?.Invoke();



		spotlightDelayTimer?.Stop();



		spotlightDelayTimer?.QuietDispose();

		spotlightDelayTimer = null;

	}



	private void StartFailureTimer()

	{

		// A new failure replaces any pending failure timer, so its full delay starts again.
		inputBlocked = true;

		failureTimer?.Stop();

		failureTimer?.QuietDispose();

		failureTimer = new System.Timers.Timer(PositionResetDelayAsTimeSpan.TotalMilliseconds);



		failureTimer.AutoReset = false;

		failureTimer.Elapsed += OnFailureTimerElapsed;

		failureTimer.Start();
	}



	private void CompleteNote(NotePickerNoteFeedback noteFeedback, double averageFrequency)
	{

		liveFeedback.AddNoteFeedback(noteFeedback);

		FeedbackReceived?.Invoke(currentNoteIndex, noteFeedback);



		// After the last selected note, the run finishes instead of advancing, which keeps
		// currentNotePosition within noteIndices.
		if (liveFeedback.NoteFeedbackCount == noteIndices.Count)

		{

			if (!done)

			{

				FinishProcessing();

			}



			return;

		}



		noteOnsetDetected = false;

		currentNotePosition++;

		SetNote(noteIndices[currentNotePosition]);

		noteDurationTimer.Reset();



		// The next note's window starts from the frequency just played, rather than from the
		// silence placeholder.
		ResetBuffers(averageFrequency);
	}



	private void UpdateNoteHint(double averageFrequency)
	{

		noteHint = MidiUtil.GetNearestMidiNoteFromPitch(averageFrequency, instrumentPitch);



		OnNoteHintChanged?.Invoke(noteHint, targetNote);
	}



	private void ClearNoteHint()
	{

		if (noteHint is null)

		{

			return;

		}



		noteHint = null;

		OnNoteHintChanged?.Invoke(noteHint, targetNote);
	}



	/// <summary>
	/// OnProcessingDone is raised in finally. A failed final score calculation is passed to it as
	/// the exception instead of being thrown.
	/// </summary>
	private void FinishProcessing()
	{

		done = true;

		Exception? exception = null;



		try

		{

			liveFeedback.CalculateScores(sessionInfo);

		}

		catch (Exception e)

		{

			Logger.Error(e, "Error while calculating final scores.");

			exception = e;

		}

		finally

		{

			var eventArgs = new FeedbackProcessingDoneEventArgs(liveFeedback,

				                sessionInfo.EntryId,

				                sessionInfo.Bpm,

				                exception);



			OnProcessingDone?.Invoke(eventArgs);

		}
	}



	public void Start()

	{

		// The run is already active when the current source is cancelable; StopAsync clears the
		// source so a later Start can run again.
		if (cancellationTokenSource.IsCancelable())

		{

			return;

		}



		cancellationTokenSource = new CancellationTokenSource();

		feedbackCalculationQueue = [];

		done = false;

		currentNotePosition = 0;

		SetNote(noteIndices[currentNotePosition]);

		liveFeedback.Reset();
		// The queue and consumer exist before the pitch processor starts, so OnNewResult always
		// has a queue to add to.
		consumerTask = Task.Run(ConsumeFeedbackCalculationQueue);

		pitchProcessor.Start(new DefaultTimer());

		Logger.Debug("NotePickerFeedbackProcessor started.");
	}



	public async Task StopAsync()

	{

		if (!cancellationTokenSource.IsCancelable())

		{

			return;

		}



		if (pitchProcessor is not null)

		{

			// The pitch source stops first, so no records are added after the consumer ends.
			await pitchProcessor.StopAsync();

		}



		// Cancelling ends GetConsumingEnumerable. Actions still queued at that point are not run.
		cancellationTokenSource?.QuietCancelAndDispose();
		cancellationTokenSource = null;



		if (consumerTask is not null)

		{

			await consumerTask;
		}



		failureTimer?.Stop();

		failureTimer?.QuietDispose();



		notePlaybackTimer?.Stop();

		notePlaybackTimer?.QuietDispose();



		spotlightDelayTimer?.Stop();

		spotlightDelayTimer?.QuietDispose();



		Logger.Debug("Note picker feedback processor stopped.");
	}



	public async ValueTask DisposeAsync()
	{
		// Stops the run first, then disposes each part, with LogError passed to the quiet-dispose
		// calls.
		await StopAsync();

		await pitchProcessor.QuietDisposeAsync(LogError);

		feedbackCalculationQueue.QuietDispose(LogError);

		consumerTask.QuietDispose(LogError);



		Logger.Debug("Note picker feedback processor disposed.");
	}



	private void ConsumeFeedbackCalculationQueue()
	{

		try

		{

			// The single consumer runs queued OnPitchReceived calls one at a time, in arrival
			// order.
			foreach (var entry in feedbackCalculationQueue!.GetConsumingEnumerable(cancellationTokenSource!.Token))

			{

				entry();

			}

		}

		catch (OperationCanceledException)

		{

			Logger.Debug("Feedback calculation queue consumer stopped.");
		}
	}



	private void OnNewResult(PitchTracker.PitchRecord record)
	{

		var feedbackCalculation = () => OnPitchReceived(record);

		feedbackCalculationQueue!.Add(feedbackCalculation);
	}



	/// <summary>
	/// Ends the playback block and clears the timer, so OnFailureTimerElapsed can tell that no
	/// playback is pending.
	/// </summary>
	private void OnNotePlaybackTimerElapsed(object? _, ElapsedEventArgs __)
	{

		inputBlocked = false;

		notePlaybackTimer?.QuietDispose();
		notePlaybackTimer = null;
	}



	private void OnSpotlightDelayTimerElapsed(object? _, ElapsedEventArgs __)
	{

		OnSpotlightEnabled?.Invoke();
	}



	private void OnFailureTimerElapsed(object? _, ElapsedEventArgs __)
	{

		OnPositionReset?.Invoke();

		OnNoteProgressUpdated?.Invoke(0.0f, false);



		// Leaves input blocked while a playback timer is still pending, so a failure cannot cut
		// the 3 s playback block short.
		if (notePlaybackTimer is null)

		{

			inputBlocked = false;

		}
	}



	private static void LogError(Exception exception, string message)
	{

		Logger.Error(exception, message);
	}
}

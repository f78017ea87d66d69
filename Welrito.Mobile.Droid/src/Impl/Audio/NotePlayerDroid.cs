/*
 * Plays MIDI notes through a SoundPool, using one raw sound resource per note for an instrument
 * group. The constructor loads one sample per distinct note, stored in the same order as the note
 * list. Play starts a note and arms a one-shot timer that stops it after the given duration. Each
 * new Play first stops the previous note and its timer, so only the latest note keeps sounding. A
 * shared lock and a check against the current timer keep a stale timer from stopping a newer note.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using Android.Media;
using NLog;
using Welrito.Common;
using Welrito.LiveFeedback.Lib.Api;
using Application = Android.App.Application;
using Timer = System.Timers.Timer;

namespace Welrito.Mobile.Droid.Impl.Audio
{
    public class NotePlayerDroid : INotePlayer
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Index i in this list matches _soundIds[i], which is how Play maps a note to its sample.
        /// </summary>
        private readonly List<int> _distinctMidiNotes;
        /// <summary>
        /// Replaced on each Play and set to null when a note is stopped. The code that changes it
        /// runs under _timerLock.
        /// </summary>
        private Timer _noteDurationTimer = new Timer();
        private readonly object _timerLock = new object();
        private SoundPool _soundPool;
        private int[] _soundIds;
        /// <summary>
        /// The stream of the last note started, which the next Play stops.
        /// </summary>
        private int? _previousStreamId;

        public NotePlayerDroid(string instrumentGroup, List<int> distinctMidiNotes)
        {
            try
            {
                _distinctMidiNotes = distinctMidiNotes;
                PrepareSoundPool(instrumentGroup);
            }
            catch (Exception ex)
            {
                Logger.Error(ex,"Error while preparing note player");
                // Rethrown after logging, so a failed setup produces no player for the caller.
                throw;
            }
            
            Logger.Debug("Note player prepared.");
        }

        private void PrepareSoundPool(string instrumentGroup)
        {
            _soundIds = new int[_distinctMidiNotes.Count];
            var audioAttributes = new AudioAttributes.Builder()
                .SetContentType(AudioContentType.Music)
                .SetUsage(AudioUsageKind.Game).Build();

            // The pool allows one stream per distinct note.
            _soundPool = new SoundPool.Builder()
                .SetMaxStreams(_distinctMidiNotes.Count)
                .SetAudioAttributes(audioAttributes).Build();

            for (int i = 0; i < _distinctMidiNotes.Count; i++)
            {
                // Resource names are the lower-cased group followed by the note number. For
                // example, group "Piano" with note 60 looks up raw/piano_60.
                var resourceId = Application.Context.Resources.GetIdentifier($"{instrumentGroup.ToLower()}_{_distinctMidiNotes[i]}", "raw", Application.Context.PackageName);
                _soundIds[i] = _soundPool.Load(Application.Context, resourceId, 1);
            }
        }

        public void Play(int midiNote, double durationInMilliseconds)
        {
            var currentStreamId = 0;
            
            try
            {
                // A note missing from the list gives an IndexOf of -1 and an out-of-range index.
                // The error is logged, currentStreamId stays 0, and a timer is still armed below.
                var soundId = _soundIds[_distinctMidiNotes.IndexOf(midiNote)];
                // Plays at full left and right volume with priority 1, no loop and normal rate.
                // SoundPool returns 0 when it cannot play.
                currentStreamId = _soundPool.Play(soundId, 1, 1, 1, 0, 1.0f);
            }
            catch (Exception ex)
            {
                Logger.Error(ex,"Error while playing tone.");
            }

            lock (_timerLock)
            {
                if (_previousStreamId != null)
                {
                    // Stops the previous note early and disposes its timer before the new timer is
                    // armed.
                    StopStreamAndTimer((int)_previousStreamId);
                }
            
                // One-shot timer, so a 500 ms duration stops the note half a second later unless
                // another Play comes first. A duration of 0 or less makes the Timer constructor
                // throw out of Play.
                var timer = new Timer(durationInMilliseconds) { AutoReset = false };
                _noteDurationTimer = timer;
                timer.Elapsed += (sender, args) => 
                                              {
                                                  lock (_timerLock)
                                                  {
                                                      // A timer replaced by a later Play can still fire,
                                                      // and this check makes it do nothing.
                                                      if (_noteDurationTimer == timer)
                                                      {
                                                          StopStreamAndTimer(currentStreamId);
                                                      }
                                                  }
                                              };
                timer.Start();

                // Stored even when playing failed and the id is 0.
                _previousStreamId = currentStreamId;
            }
        }

        private void StopStreamAndTimer(int streamId)
        {
            try
            {
                _noteDurationTimer.QuietDispose();
                _noteDurationTimer = null;


                // The stream is stopped only while the pool and its Java peer are still valid.
                if (_soundPool is { } && _soundPool.PeerReference.IsValid)
                {
                    _soundPool.Stop(streamId);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Error while stopping player and timer.");
            }
        }

        public void Dispose()
        {
            _soundPool.QuietDispose();
        }
    }
}

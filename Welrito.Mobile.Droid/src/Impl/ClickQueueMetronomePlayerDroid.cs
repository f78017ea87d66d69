/*
 * Plays a metronome by streaming PCM buffers into an Android AudioTrack from a background task.
 * The constructor sizes one beat-length buffer for each of silence, pre-beat and beat from the
 * sample rate and tempo. PlayAndStartTimer writes the silent intro, starts the caller's timer and
 * writes the pre-beats, then loops beats until cancelled. Stop cancels the shared token source,
 * stops the track and waits for the task. Dispose runs Stop before it releases the track.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.Media;
using NLog;
using Welrito.Common;
using Welrito.LiveFeedback.Lib.Api;

namespace Welrito.Mobile.Droid.Impl
{
  public class ClickQueueMetronomePlayerDroid : IMetronomePlayer
  {
    private const int BitsPerByte = 8;
    private const int BitsPerSample = 16;

    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

    private readonly AudioTrack _audioTrack;
    private readonly int _sampleRate;
    private readonly int _bpm;
    private readonly int _numberOfPreBeats;
    private readonly byte[] _preBeatBytes;
    private readonly byte[] _beatBytes;
    private readonly int _audioBufferSize;

    private Task _metronomeTask;
    private CancellationTokenSource _cancellationTokenSource;

    private byte[] _preBeatBytesForAudioTrack;
    private byte[] _beatBytesForAudioTrack;
    private byte[] _silentIntroBytesForAudioTrack;

    public ClickQueueMetronomePlayerDroid(int sampleRate, Encoding encoding,
      byte[] preBeatBytes, byte[] beatBytes, int bpm, int numberOfPreBeats)
    {
      _sampleRate = sampleRate;
      _bpm = bpm;
      _numberOfPreBeats = numberOfPreBeats;
      _preBeatBytes = preBeatBytes;
      _beatBytes = beatBytes;

      // The track accepts no smaller streaming buffer than this. PlayAndStartTimer later uses the
      // same size to estimate output delay.
      _audioBufferSize = AudioTrack.GetMinBufferSize(
        sampleRate, ChannelOut.Mono, encoding);

      _audioTrack = new AudioTrack(
        Stream.Music,
        _sampleRate, ChannelOut.Mono, encoding,
        _audioBufferSize, AudioTrackMode.Stream);

      CalculateBuffersForAudioTrack();
    }

    public void PlayAndStartTimer(bool playMetronomeClicks, ITimer timer)
    {
      _audioTrack.Play();
      _cancellationTokenSource = new CancellationTokenSource();

      _metronomeTask = Task.Run(() =>
        {
          // In stream mode Write blocks while the track's buffer is full, so the timer starts only
          // once the silent one-beat intro has been queued.
          _audioTrack.Write(_silentIntroBytesForAudioTrack, 0, _silentIntroBytesForAudioTrack.Length);

          timer.Start();

          for (int i = 0; i < _numberOfPreBeats; i++)
          {
            _audioTrack.Write(_preBeatBytesForAudioTrack, 0, _preBeatBytesForAudioTrack.Length);

            // After the first pre-beat, the timer delay is set to half the buffer size, read as
            // 16-bit samples and converted to milliseconds. For example, 7056 bytes at 44100 Hz
            // gives 3528 / 44100 = 0.08 s, so 80.
            if (i == 0)
            {
              double delayValueInSeconds = (double) (_audioBufferSize / 2) / _sampleRate;
              timer.UpdateDelayValue((int) (delayValueInSeconds * 1000));
            }

            // Cancellation is checked only between writes, so a pending Write always completes
            // first.
            if (_cancellationTokenSource.IsCancellationRequested)
            {
              break;
            }
          }

          // If playMetronomeClicks is false, no beats follow the pre-beats and the task ends.
          while (playMetronomeClicks && !_cancellationTokenSource.IsCancellationRequested)
          {
            _audioTrack.Write(_beatBytesForAudioTrack, 0, _beatBytesForAudioTrack.Length);
          }
        });
    }

    private void CalculateBuffersForAudioTrack()
    {
      // Each buffer holds exactly one beat. At 44100 Hz, 16-bit mono is 88200 bytes per second,
      // and at 120 bpm one beat is 88200 * 0.5 = 44100 bytes.
      int numberOfBytesPerSecond = _sampleRate*(BitsPerSample/BitsPerByte);
      int bufferSize = (int) (numberOfBytesPerSecond*(60.0/_bpm));

      _preBeatBytesForAudioTrack = new byte[bufferSize];
      _beatBytesForAudioTrack = new byte[bufferSize];
      _silentIntroBytesForAudioTrack = new byte[bufferSize];

      try
      {
        // Each sound fills the start of its buffer and the remaining bytes stay zero, which is
        // silence. A sound longer than one beat makes BlockCopy throw ArgumentException, which is
        // logged and rethrown.
        Buffer.BlockCopy(_preBeatBytes, 0, _preBeatBytesForAudioTrack, 0, _preBeatBytes.Length);
        Buffer.BlockCopy(_beatBytes, 0, _beatBytesForAudioTrack, 0, _beatBytes.Length);
      }
      catch (ArgumentException e)
      {
        Logger.Log(LogLevel.Error, e, "Error while calculating buffers for audio track.");
        throw;
      }
    }

    public void Stop()
    {
      if (_cancellationTokenSource.IsCancelable())
      {
        _cancellationTokenSource.Cancel();

        // The track is stopped, then the call blocks until the background task has returned.
        _audioTrack.Stop();
        _metronomeTask?.Wait();

        Logger.Log(LogLevel.Info, "Metronome player stopped.");
      }
    }

    public void Dispose()
    {
      // Stop runs first so the task has finished writing before the track is released.
      Stop();

      _audioTrack.Release();
      _audioTrack.Dispose();
      _cancellationTokenSource?.Dispose();
      _metronomeTask?.Dispose();

      Logger.Log(LogLevel.Info, "Metronome player disposed.");
    }
  }
}

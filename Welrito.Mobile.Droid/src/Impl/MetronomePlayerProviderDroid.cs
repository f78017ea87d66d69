/*
 * Builds a click-queue metronome player for the device's native output sample rate. The beat comes
 * from a raw WAV resource chosen by whether that rate is 44100 Hz, and the file's bit depth picks
 * the PCM encoding. The pre-beat is a generated tone repeated to roughly the requested duration.
 * Both byte arrays go to ClickQueueMetronomePlayerDroid.
 */
using System;
using System.IO;
using Android.Content;
using Android.Media;
using NLog;
using Welrito.Common;
using Welrito.LiveFeedback.Lib.Api;
using Welrito.Mobile.AbstractBaseImpls;

namespace Welrito.Mobile.Droid.Impl
{
  internal class MetronomePlayerProviderDroid : AbstractMetronomePlayerProviderBase
  {
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

    public override IMetronomePlayer CreateClickQueueMetronomePlayer(int bpm, int numberOfPreBeats, float frequency,
      float durationInMillis, WaveForm waveForm)
    {
      int sampleRate = AudioTrack.GetNativeOutputSampleRate(Android.Media.Stream.Music);

      int beatWaveFormDataResourceId = Resource.Raw.path781857l;

      if (sampleRate != 44100)
      {
        beatWaveFormDataResourceId = Resource.Raw.path697331l;
      }

      byte[] beatBytes;
      Encoding encoding;

      using (System.IO.Stream inputStream =
        MainActivity.Activity.Resources.OpenRawResource(beatWaveFormDataResourceId))
      {
        WaveFileWithMetadata waveFileWithMetadata = GetWaveFileWithMetadata(inputStream);
        encoding = GetEncoding(waveFileWithMetadata.Metadata);
        beatBytes = waveFileWithMetadata.WaveFormData;
      }

      short[] preBeatSound = GenerateTone(sampleRate, 1024, frequency, 0.9f, waveForm);

      // Repeat count is tone blocks per second times seconds. With a 1024-sample tone at 44100 Hz
      // that is 44100 / 1024 = 43 (integer division), and 43 * 0.1 for 100 ms gives 4 copies.
      int soundLength = (int) (sampleRate/preBeatSound.Length*(durationInMillis/1000.0));

      const int numberOfBytesPerShort = 2; // 8 bits * 2 bytes = 16 bits
      int preBeatBufferSize = preBeatSound.Length*numberOfBytesPerShort;

      byte[] preBeatBytes = new byte[soundLength*preBeatBufferSize];
      for (int i = 0; i < soundLength; i++)
      {
        // BlockCopy counts bytes, so each copy moves the whole short array at two bytes per
        // sample.
        Buffer.BlockCopy(preBeatSound, 0, preBeatBytes,
          i*preBeatBufferSize, preBeatBufferSize);
      }

      return new ClickQueueMetronomePlayerDroid(sampleRate, encoding, preBeatBytes,
        beatBytes, bpm, numberOfPreBeats);
    }

    private static Encoding GetEncoding(WaveFileMetadata metadata)
    {
      switch (metadata.BitDepth)
      {
        case 8:
          return Encoding.Pcm8bit;
        case 16:
          return Encoding.Pcm16bit;
        // Any bit depth other than 8 or 16 falls back to Encoding.Default.
        default:
          return Encoding.Default;
      }
    }
  }
}

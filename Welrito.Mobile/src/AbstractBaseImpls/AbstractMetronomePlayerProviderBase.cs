/*
 * Helps platform metronome providers with two things: reading a wave file and synthesizing a tone.
 * GetWaveFileWithMetadata parses the header with WaveFileMetadata.FromReader and then copies every
 * remaining byte as sample data. GenerateTone fills a 16-bit sample buffer with a sine, triangle,
 * sawtooth or square wave, shortened so it holds whole periods only.
 */
using System;
using System.IO;
using Welrito.Common;
using Welrito.LiveFeedback.Lib.Api;

namespace Welrito.Mobile.AbstractBaseImpls
{
	public abstract class AbstractMetronomePlayerProviderBase : IMetronomePlayerProvider
	{
		public abstract IMetronomePlayer CreateClickQueueMetronomePlayer(int bpm,
			int numberOfPreBeats, float frequency, float durationInMillis,
			WaveForm waveForm);

		/// <summary>
		/// The header must be read first, because the copy loop takes whatever follows the reader's
		/// position. Disposing the BinaryReader also closes inputStream.
		/// </summary>
		protected static WaveFileWithMetadata GetWaveFileWithMetadata(Stream inputStream)
		{
			using (BinaryReader reader = new BinaryReader(inputStream))
			{
				WaveFileMetadata waveFileMetadata = WaveFileMetadata.FromReader(reader);

				using (MemoryStream ms = new MemoryStream())
				{
					byte[] buffer = new byte[256];
					int read;
					while ((read = reader.Read(buffer, 0, buffer.Length)) != 0)
					{
						ms.Write(buffer, 0, read);
					}
					return new WaveFileWithMetadata
					{
						Metadata = waveFileMetadata,
						WaveFormData = ms.ToArray()
					};
				}
			}
		}

		private const double Max16Bit = short.MaxValue;

		protected static short[] GenerateTone(double sampleRate, int bufferCapacityInBytes, float outputFrequency,
			float amp, WaveForm outputWaveForm)
		{
			// Each 16-bit sample takes two bytes.
			int count = bufferCapacityInBytes / 2;
			float countAsFloat = count;

			// find next full sound wave
			double outputPeriodInSamples = sampleRate / outputFrequency;
			// Example: at 44100 Hz and 1000 Hz the period is 44.1 samples. With 1000 samples, full
			// is 22 and count becomes round(970.2) = 970. A buffer shorter than one period keeps
			// its full count.
			double full = Math.Floor((countAsFloat / outputPeriodInSamples));

			if (full > 0)
			{
				count = (int) Math.Round(outputPeriodInSamples * full);
			}

			short[] result = new short[count];
			double time;
			double nextSample;
			double timeIncrement = 1.0 / sampleRate;
			for (int i = 0; i < count; i++)
			{
				// time counts cycles, so its fractional part is the phase within one period.
				time = i * timeIncrement * outputFrequency;
				switch (outputWaveForm)
				{
					case WaveForm.Sine:
						nextSample = Math.Sin(time * 2.0 * Math.PI);
						break;
					case WaveForm.Triangle:
						// The triangle rises from 0 to 1 at phase 0.25, falls to -1 at 0.75, and
						// climbs back to 0 at 1.
						time %= 1.0;
						if (time < 0.25)
							nextSample = time * 4.0;
						else if (time < 0.75)
							nextSample = (1.0 - time) * 4.0 - 2.0;
						else
							nextSample = (time - 1.0) * 4.0;
						break;
					case WaveForm.Sawtooth:
						// The sawtooth falls from 0.8 at phase 0 toward -1.0 at the end of each
						// cycle. The square wave switches between ±0.7.
						nextSample = (0.8 - ((time % 1.0) * 1.8));
						break;
					case WaveForm.Square:
						nextSample = ((time % 1.0) < 0.5 ? 0.7 : -0.7);
						break;
					default:
						nextSample = 0;
						break;
				}

				result[i] = (short) (nextSample * Max16Bit * amp);
			}

			return result;
		}
	}
}

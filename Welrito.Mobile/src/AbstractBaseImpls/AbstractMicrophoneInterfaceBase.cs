/*
 * Turns raw 16-bit little-endian PCM bytes, delivered by platform subclasses through DataRead,
 * into floats in [-1, 1). It then raises DataReceived with the capture timestamp and delay.
 */
using System.Threading.Tasks;
using Welrito.LiveFeedback.Lib.Api;

namespace Welrito.Mobile.AbstractBaseImpls
{
	public abstract class AbstractMicrophoneInterfaceBase : IMicrophoneInterface
	{
		protected ITimer Timer;

		public abstract void Init();
		public abstract void Start(ITimer timer);
		public abstract void Stop();

		public abstract Task<bool> RequestPermissionAsync();

		public event OnDataReceivedHandler DataReceived;

		/// <summary>
		/// Subclasses call this for each captured chunk. If nothing is subscribed, the chunk is
		/// dropped.
		/// </summary>
		public void DataRead(byte[] bytes, int bytesRead, double captureTimestampInMillis, long delayInNanos)
		{
			DataReceived?.Invoke(ConvertToFloat(bytes, bytesRead), captureTimestampInMillis, delayInNanos);
		}

		private static float[] ConvertToFloat(byte[] buffer, int bytesRead)
		{
			float[] convertedBuffer = new float[bytesRead / 2];
			for (int i = 0; i < bytesRead; i += 2)
			{
				// Low byte first. For example, bytes 0x00, 0x80 give -32768, which maps to -1.0.
				short s = (short) ((buffer[i + 1] << 8) | buffer[i]);
				convertedBuffer[i / 2] = s / 32768f; // 2^15 (2 Bytes so 16 Bit!!)
			}

			return convertedBuffer;
		}
	}
}

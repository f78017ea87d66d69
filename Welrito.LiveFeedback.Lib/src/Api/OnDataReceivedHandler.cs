/*
 * Signature for captured audio chunks with capture timestamp and nanosecond delay.
 */
namespace Welrito.LiveFeedback.Lib.Api
{
    public delegate void OnDataReceivedHandler(byte[] bytes, int bytesRead, double captureTimestampInMillis, long delayInNanos);
}

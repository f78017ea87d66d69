/*
 * Base microphone source: subclasses implement Start and Stop and pass each captured buffer to
 * DataRead, which raises DataReceived.
 */
using Welrito.LiveFeedback.Lib.Api;
using System;
using System.Threading;

namespace Welrito.LiveFeedback.Lib.AbstractBaseImpls
{
    public abstract class AbstractMicrophoneInterfaceBase : IMicrophoneInterface
    {
        public event OnDataReceivedHandler DataReceived;
        protected ITimer Timer;

        public abstract void Start(ITimer timer);
        public abstract void Stop();

        public void DataRead(byte[] bytes, int bytesRead, double captureTimestampInMillis, long delayInNanos)
        {
            // Handlers get their own array of exactly bytesRead bytes, unaffected by later writes
            // to bytes.
            var data = new byte[bytesRead];
            Buffer.BlockCopy(bytes, 0, data, 0, bytesRead);

            DataReceived?.Invoke(data, bytesRead, captureTimestampInMillis, delayInNanos);
        }
    }
}

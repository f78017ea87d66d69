/*
 * Audio source started against a timer, raising DataReceived with captured buffers.
 */
namespace Welrito.LiveFeedback.Lib.Api
{
    public interface IMicrophoneInterface
    {
        event OnDataReceivedHandler DataReceived;

        void Start(ITimer timer);
        void Stop();
    }
}

using System;
using System.Threading.Tasks;

namespace Welrito.LiveFeedback.Lib.Api
{
    public interface ITimer : IAsyncDisposable
    {
        event Action SongFinished;

        /// <summary>
        /// Starts counting from the song start, skipping the given number of leading notes.
        /// </summary>
        Task StartAsync(int notesToSkip);

        Task StopAsync();

        void UpdateDelayValue(int delayInMilliseconds);

        long GetElapsedTimeWithDelayInMilliseconds();
    }
}

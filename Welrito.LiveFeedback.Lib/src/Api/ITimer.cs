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

        /// <summary>
        /// Whether the clock is running (started and not stopped).
        /// </summary>
        bool Running { get; }

        /// <summary>
        /// Resumes a stopped clock from where it stood.
        /// </summary>
        void Start();

        /// <summary>
        /// Moves the clock to the given note of the score, whose position is given in ms.
        /// </summary>
        void SeekTo(int noteIndex, long positionInMilliseconds);

        void UpdateDelayValue(int delayInMilliseconds);

        long GetElapsedTimeWithDelayInMilliseconds();
    }
}

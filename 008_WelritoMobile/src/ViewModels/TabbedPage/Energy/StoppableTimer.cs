using System;
using System.Threading;
using Prism.Services;

namespace Welrito.Mobile.ViewModels.TabbedPage.Energy
{
    /// <summary>
    /// Repeating timer driven by IDeviceService.StartTimer. Stop is final: the token source cannot
    /// be reset, so calling Start after Stop never runs the callback.
    /// </summary>
    public class StoppableTimer
    {
        private readonly TimeSpan _timeSpan;
        private readonly Action _callback;
        private readonly IDeviceService _deviceService;
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        public StoppableTimer(TimeSpan timeSpan, Action callback, IDeviceService deviceService)
        {
            _timeSpan = timeSpan;
            _callback = callback;
            _deviceService = deviceService;
        }

        public void Start()
        {
            _deviceService.StartTimer(_timeSpan, () =>
            {
                // Returning false ends the repetition. A stopped timer therefore ends on its next
                // tick instead of right away.
                if (_cancellationTokenSource.IsCancellationRequested) return false;

                _callback();

                // Returning true schedules the next tick.
                return true;
            });
        }

        public void Stop()
        {
            _cancellationTokenSource.Cancel();
        }
    }
}

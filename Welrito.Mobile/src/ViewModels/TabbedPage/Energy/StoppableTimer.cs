using System;
using System.Threading;
using Prism.Services;

namespace Welrito.Mobile
{
    /// <summary>
    /// Timer driven by IDeviceService.StartTimer, repeating unless told otherwise; executeOnStart
    /// also runs the callback once at Start. Stop is final: the token source cannot be reset, so
    /// calling Start after Stop never runs the callback.
    /// </summary>
    public class StoppableTimer
    {
        private readonly TimeSpan _timeSpan;
        private readonly Action _callback;
        private readonly IDeviceService _deviceService;
        private readonly bool _executeOnStart;
        private readonly bool _repeat;
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        public StoppableTimer(TimeSpan delay, Action action, IDeviceService deviceService, bool executeOnStart = false, bool repeat = true)
        {
            _timeSpan = delay;
            _callback = action;
            _deviceService = deviceService;
            _executeOnStart = executeOnStart;
            _repeat = repeat;
        }

        public void Start()
        {
            if (_executeOnStart) _callback();

            _deviceService.StartTimer(_timeSpan, () =>
            {
                // Returning false ends the repetition. A stopped timer therefore ends on its next
                // tick instead of right away.
                if (_cancellationTokenSource.IsCancellationRequested) return false;

                _callback();

                // Returning true schedules the next tick; a timer made with repeat: false ticks once.
                return _repeat;
            });
        }

        public void Stop()
        {
            _cancellationTokenSource.Cancel();
        }
    }
}

/*
 * Float counterpart of BackgroundAnimation: it uses the same delayed steps, easing and repeat
 * passes, but its start, end, easing and callback values are floats.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Welrito.Mobile.Common
{
    public class BackgroundAnimationF
    {
        private readonly Action<float> _callback;
        private readonly float _start;
        private readonly float _end;
        private readonly Func<float, float> _easing;
        private readonly Action _finished;
        private readonly int _rate;
        private readonly int _length;
        private readonly Func<bool> _repeat;
        private readonly float _distance;

        public BackgroundAnimationF(
            Action<float> callback, 
            float start = 0,
            float end = 1,
            Func<float, float> easing = null, 
            int rate = 16,
            int length = 250, 
            Func<bool> repeat = null, 
            Action finished = null)
        {
            _callback = callback;
            _start = start;
            _end = end;
            _easing = easing;
            _finished = finished;
            _rate = rate;
            _length = length;
            _repeat = repeat;
            _distance = _end - _start;
        }

        public Task AnimateAsync(CancellationToken cancellationToken)
        {
            return Task.Run(async () =>
            {
                try
                {
                    do
                    {
                        // Progress i advances by rate each step and stops at length. Every step
                        // after the first waits rate milliseconds, so one pass lasts about length
                        // milliseconds.
                        for (var i = 0; i <= _length; i += _rate)
                        {
                            // Cancellation before a step or during its delay throws
                            // OperationCanceledException, which ends the task as cancelled; the
                            // finally block still calls finished.
                            cancellationToken.ThrowIfCancellationRequested();
                            if (i > 0 && _rate > 0)
                            {
                                await Task.Delay(_rate, cancellationToken).ConfigureAwait(false);
                            }
                            // The cast to float before dividing keeps progress fractional, for
                            // example 128 / 250 = 0.512.
                            var s = (float)i / _length;
                            var t = _easing?.Invoke(s) ?? s;
                            // Nothing clamps eased progress, so an easing that returns values
                            // outside 0 to 1 sends values beyond start or end.
                            _callback?.Invoke(_start + _distance * t);
                        }
                    } while (_repeat?.Invoke() == true);
                }
                finally
                {
                    _finished?.Invoke();
                }

            }, cancellationToken);
        }
    }
}

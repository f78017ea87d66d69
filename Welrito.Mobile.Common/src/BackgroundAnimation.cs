/*
 * Interpolates from start to end on a thread-pool task, passing each value to a callback every
 * rate milliseconds for about length milliseconds. AnimateAsync reruns a pass while the repeat
 * function returns true, and calls the finished action however the task ends.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Welrito.Mobile.Common
{
    public class BackgroundAnimation
    {
        private readonly Action<double> _callback;
        private readonly double _start;
        private readonly double _end;
        private readonly Func<double, double> _easing;
        private readonly Action _finished;
        private readonly int _rate;
        private readonly int _length;
        private readonly Func<bool> _repeat;
        private readonly double _distance;

        public BackgroundAnimation(
            Action<double> callback, 
            double start = 0,
            double end = 1,
            Func<double, double> easing = null, 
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
            // The callback runs on a thread-pool thread. If the token is already cancelled,
            // Task.Run never starts the body, so finished is not called.
            return Task.Run(async () =>
            {
                try
                {
                    do
                    {
                        // The first frame fires with no delay. With length 250 and rate 16, i runs
                        // 0, 16, … 240, which gives 16 callbacks, the last at progress 0.96.
                        for (var i = 0; i <= _length; i += _rate)
                        {
                            cancellationToken.ThrowIfCancellationRequested();
                            if (i > 0 && _rate > 0)
                            {
                                await Task.Delay(_rate, cancellationToken).ConfigureAwait(false);
                            }
                            var s = (double)i / _length;
                            // A null easing leaves progress linear. For example, start 10, end 20
                            // and eased progress 0.5 give 15.
                            var t = _easing?.Invoke(s) ?? s;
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

/*
 * Implements INowProvider by returning whatever time a delegate given at construction yields, so
 * callers can supply a fixed or controlled clock.
 */
using System;

namespace Welrito.Common.NowProvider
{
    public class CustomNowProvider : INowProvider
    {
        private readonly Func<DateTime> _nowFunc;

        public CustomNowProvider(Func<DateTime> nowFunc)
        {
            _nowFunc = NotNullUtil.CheckNonNull(nowFunc, nameof(nowFunc));
        }

        /// <summary>
        /// The offset follows the Kind of the value from Now(): zero for Utc, and the local zone's
        /// offset for Local or Unspecified.
        /// </summary>
        public DateTimeOffset NowAsOffset() => new DateTimeOffset(Now());

        public DateTime Now()
        {
            return _nowFunc.Invoke();
        }
    }
}

/*
 * Works out Monday-to-Sunday week bounds for a date by counting back to the most recent Monday.
 */
using System;

namespace Welrito.Mobile.Extensions
{
    public static class DateTimeExtensions
    {
        public static int HowLongTo(this DayOfWeek dayOfWeek, DateTime dateTime)
        {
            var days = dateTime.DayOfWeek - dayOfWeek;
            // Adding 7 before the modulo keeps the gap in 0 to 6 when the date's weekday comes
            // first; Monday to Wednesday gives 2, returned as 3.
            days = (7 + days) % 7;
            return (int)days + 1;
        }

        public static (DateTime start, DateTime end) GetStartAndEndDateOfWeek(this DateTime currentDateTime)
        {
            var days = DayOfWeek.Monday.HowLongTo(currentDateTime) - 1;
            // The time of day is kept, so start and end carry the input's clock time.
            var weekStart = currentDateTime.Subtract(TimeSpan.FromDays(days));
            var weekEnd = weekStart.AddDays(6);
            return (weekStart, weekEnd);
        }
    }
}

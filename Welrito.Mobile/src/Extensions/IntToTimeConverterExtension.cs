/*
 * Converts between minutes counted from today's local midnight and a DateTime or TimeSpan; for
 * example, 90 becomes today at 01:30, and 01:30 gives back 90.
 */
using System;

namespace Welrito.Mobile.Extensions
{
    public static class IntToTimeConverterExtension
    {
        public static DateTime ToTodayTime(this int minutes)
        {
            return DateTime.Today.AddMinutes(minutes);
        }

        public static int ToTodayMinutes(this DateTime time)
        {
            var todayMidnight = DateTime.Today;
            var difference = time - todayMidnight;
            // The cast drops fractional minutes toward zero, so 10:30:59 gives 630, and times
            // before midnight give negative values.
            return (int)difference.TotalMinutes;
        }


        public static int ToTodayMinutes(this TimeSpan time)
        {
            return DateTime.Today.Add(time).ToTodayMinutes();
        }
    }
}

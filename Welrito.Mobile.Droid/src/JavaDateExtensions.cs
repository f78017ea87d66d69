using System;
using Java.Util;

namespace Welrito.Mobile.Droid
{
    public static class JavaDateExtensions
    {
        public static DateTime? ToDateTime(this Java.Util.Date javaUtilDate)
        {
            // A null Date maps to a null DateTime rather than to the epoch.
            if (javaUtilDate is null)
            {
                return null;
            }

            // Java Date.Time counts milliseconds since the Unix epoch; the result has Kind
            // Unspecified.
            return DateTime.UnixEpoch.AddMilliseconds(javaUtilDate.Time);
        }

        public static Java.Util.Date ToJavaUtilDate(this DateTime dateTime)
        {
            // DateTime subtraction ignores Kind, so a Local value is first converted to UTC;
            // sub-millisecond ticks are truncated.
            return new Date((long) ((dateTime.Kind == DateTimeKind.Local ? dateTime.ToUniversalTime() : dateTime) - DateTime.UnixEpoch).TotalMilliseconds);
        }
    }
}

using Welrito.Mobile.Api;
using System;

namespace Welrito.Mobile.Droid.Impl
{
    public class TimeZoneProviderDroid : ITimeZoneProvider
    {
        public string GetCurrentTimeZone()
        {
            // Returns the platform zone id, not a display name.
            return TimeZoneInfo.Local.Id;
        }
    }
}

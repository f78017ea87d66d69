using Welrito.Mobile.Api;
using System;

namespace Welrito.Mobile.Droid.Impl
{
    public class TimeZoneProviderDroid : ITimeZoneProvider
    {
        // Callers read the platform zone id (Local.Id), not a display name.
        public TimeZoneInfo Local => TimeZoneInfo.Local;
    }
}

using Welrito.Mobile.Api;
using System;

namespace Welrito.Mobile.Droid.Impl
{
    public class TimeZoneProviderDroid : ITimeZoneProvider, IUtcOffsetProvider
    {
        // Callers read the platform zone id (Local.Id), not a display name.
        public TimeZoneInfo Local => TimeZoneInfo.Local;

        public int GetUtcOffsetInHours() => (int)Local.GetUtcOffset(DateTime.Now).TotalHours;
    }
}

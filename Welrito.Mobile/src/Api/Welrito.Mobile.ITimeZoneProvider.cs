using System;

namespace Welrito.Mobile.Api
{
    /// <summary>
    /// Provides the set timezone on the device
    /// </summary>
    public interface ITimeZoneProvider
    {
        /// <summary>
        /// TimeZoneInfo carries daylight-saving rules, unlike the whole-hour IUtcOffsetProvider.
        /// </summary>
        TimeZoneInfo Local { get; }
    }
}

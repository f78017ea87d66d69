using System.Globalization;

namespace Welrito.Mobile.Common
{
    /// <summary>
    /// Dates are formatted and parsed with the Gregorian calendar; a device culture whose default
    /// calendar is another one (Thai Buddhist, Hijri, Japanese...) makes that crash. The fix gives
    /// the app that culture with its Gregorian calendar, or the invariant culture when it has none.
    /// </summary>
    public static class CalendarCrashFix
    {
        /// <param name="systemRootPath">The device's system root; the fix is made on the cultures,
        /// so the path is only logged.</param>
        public static void InitCalendarCrashFix(string systemRootPath)
        {
            var culture = CultureInfo.CurrentCulture;
            if (culture.Calendar is GregorianCalendar)
            {
                return;
            }

            var fixedCulture = (CultureInfo)culture.Clone();
            var gregorian = System.Array.Find(fixedCulture.OptionalCalendars, calendar => calendar is GregorianCalendar);
            if (gregorian != null)
            {
                fixedCulture.DateTimeFormat.Calendar = gregorian;
            }
            else
            {
                fixedCulture = CultureInfo.InvariantCulture;
            }

            CultureInfo.CurrentCulture = fixedCulture;
            CultureInfo.DefaultThreadCurrentCulture = fixedCulture;
            System.Diagnostics.Debug.WriteLine($"calendar crash fix on {systemRootPath}: {culture.Name} uses {culture.Calendar.GetType().Name}, now {fixedCulture.Calendar.GetType().Name}");
        }
    }
}

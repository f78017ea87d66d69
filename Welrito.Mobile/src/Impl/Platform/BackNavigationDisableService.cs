/*
 * Exposes one static Enabled switch, shared process-wide, starting as true.
 */
namespace Welrito.Mobile.Impl.Platform
{
    public class BackNavigationDisableService : BackNavigationDisableServiceBase
	{
        public static bool Enabled { get; set; } = true;
    }
}

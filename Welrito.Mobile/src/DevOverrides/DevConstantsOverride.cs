/*
 * Provides an Override method whose body is empty, so calling it has no effect.
 */
namespace Welrito.Mobile.DevOverrides
{
    public class DevConstantsOverride
    {
        public void Override()
        {
        }
    }
}

/*
 * Produces a UserSettingsModel through a single factory method.
 */
namespace Welrito.Mobile.Settings
{
    public interface IUserSettingsManager
    {
        UserSettingsModel CreateModel();
    }
}

/*
 * Shows a transient text message for a long or a short duration.
 */
namespace Welrito.Mobile.Interfaces.UI.Platform
{
    public interface IToastMessenger
    {
        void LongAlert(string message);
        void ShortAlert(string message);
    }
}

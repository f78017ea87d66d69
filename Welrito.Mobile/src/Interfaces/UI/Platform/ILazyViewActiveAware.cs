/*
 * Carries a settable active flag for a lazily loaded view.
 */
namespace Welrito.Mobile.Interfaces.UI.Platform
{
    public interface ILazyViewActiveAware
    {
        bool IsActive { get; set; }
    }
}

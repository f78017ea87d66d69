/*
 * Receives the safe area insets as a Thickness once they are set.
 */
using Xamarin.Forms;

namespace Welrito.Mobile.Interfaces.UI
{
    public interface ISafeAreaInsetsAware
    {
        void OnSafeAreaInsetsSet(Thickness safeAreaInsets);
    }
}

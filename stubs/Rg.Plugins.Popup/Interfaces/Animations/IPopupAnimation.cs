// Stands in for Rg.Plugins.Popup.Interfaces.Animations.IPopupAnimation: the type of PopupPage.Animation.
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Interfaces.Animations
{
    public interface IPopupAnimation
    {
        /// <summary>Puts the content where the appearing animation starts.</summary>
        void Preparing(View content, PopupPage page);

        /// <summary>Leaves the content as it was before Preparing once the popup is gone.</summary>
        void Disposing(View content, PopupPage page);

        Task Appearing(View content, PopupPage page);

        Task Disappearing(View content, PopupPage page);
    }
}

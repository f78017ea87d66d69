/*
 * Base for popup menu pages that slide in from and out to the bottom, with a typed view of the
 * binding context and a short ease-in of the content wrapper each time the page appears.
 */
using Prism.DryIoc;
using Prism.Navigation;
using Prism.Services.Dialogs;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Welrito.Mobile.Extensions;
using Welrito.Mobile.ViewModels.Base.PopupMenu;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;

namespace Welrito.Mobile.Views.Base
{
    public abstract partial class PopupMenuPageBase : PrismPopupPageBase
    {
        /// <summary>
        /// Null when BindingContext is not a PopupMenuViewModelBase.
        /// </summary>
        public virtual PopupMenuViewModelBase TypedBindingContext => BindingContext as PopupMenuViewModelBase;

        public PopupMenuPageBase() : base(NLog.LogManager.GetCurrentClassLogger())
        {
            InitializeComponent();

            Animation = new MoveAnimation(MoveAnimationOptions.Bottom, MoveAnimationOptions.Bottom);
        }

        protected override void SafeOnAppearing()
        {
            base.SafeOnAppearing();

            // Moves ContentWrapper back to its unshifted position over 250 milliseconds.
            ContentWrapper.TranslateTo(0, 0, 250, Easing.CubicIn);
        }

    }
}

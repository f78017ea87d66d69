/*
 * Code-behind for a bottom popup page that builds its XAML layout and passes a logger for this
 * class to its base page.
 */
using NLog;
using Welrito.Mobile.CustomControls.BottomSheets;
using Welrito.Mobile.Model.PopupMenuItem;
using Welrito.Mobile.ViewModels.MainPage;
using Welrito.Mobile.Views.Base;
using Xamarin.Forms;

namespace Welrito.Mobile.Views.MainPage
{
    public partial class MainPagePopupMenu : BottomPopupPageBase
    {
        /// <summary>
        /// Returns null instead of throwing when the binding context is unset or of another type.
        /// </summary>
        public MainPagePopupMenuViewModel TypedBindingContext => BindingContext as MainPagePopupMenuViewModel;


        public MainPagePopupMenu()
            : base(LogManager.GetCurrentClassLogger())
        {
            this.InitializeComponent();
        }
    }
}

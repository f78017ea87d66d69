using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.Interfaces.UI.Dialog;
using Welrito.Mobile.Resources;
using Welrito.Mobile.UI.PopUp;
using Welrito.Mobile.Views.Base;
using Welrito.Mobile.Views.DataTemplateViews;
using Welrito.Mobile.Views.Legal;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.TabbedPage.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Profile : PrismTabContentViewWithNavigationHeaderBase, IPartialViewsAware, ISkiaComponentsAware
    {
    }
}

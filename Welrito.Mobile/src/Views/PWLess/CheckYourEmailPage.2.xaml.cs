using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.PWLess
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckYourEmailPage : PWLessPageBase
    {
    }
}

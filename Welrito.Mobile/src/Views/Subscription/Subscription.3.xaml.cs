/*
 * Code-behind for a tab content view whose markup is compiled at build time and loaded on
 * construction.
 */
using Prism.Navigation;
using Welrito.Mobile.Interfaces;
using Welrito.Mobile.ViewModels;
using Welrito.Mobile.ViewModels.Subscription;
using Welrito.Mobile.Views.Base;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Subscription
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Subscription : PrismTabContentViewBase
    {
        public Subscription()
        {
            // Without this call the controls declared in the markup are never created.
            this.InitializeComponent();
        }
    }
}

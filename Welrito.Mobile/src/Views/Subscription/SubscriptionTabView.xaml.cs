/*
 * Code-behind for a XAML-compiled tab view derived from CustomTabView; it only loads its markup
 * when constructed.
 */
#pragma warning disable RECS0108 // Warns about static fields in generic types
#pragma warning disable SA1601 // Partial elements should be documented

namespace Welrito.Mobile.Views.Subscription
{
    using Welrito.Mobile.CustomControls.CustomTabs;
    using Welrito.Mobile.CustomControls.LazyViews;

    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SubscriptionTabView : CustomTabView
    {
        public SubscriptionTabView()
        {
            // Builds the elements declared in this view's XAML, so it must run before any of them
            // is used.
            InitializeComponent();
        }
    }
}

namespace Welrito.Mobile.Views.Subscription
{
    using System.CodeDom.Compiler;
    using Welrito.Mobile.Views.Base;
    using Welrito.Mobile.Views.Subscription;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    [XamlFilePathAttribute("Views/Subscription/Subscription.xaml")]
    public partial class Subscription : PrismTabContentViewBase
    {
        
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private PrismTabContentViewBase SubscriptionTab;
        
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private Xamarin.Forms.CarouselView CarouselView;
        
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private Xamarin.Forms.IndicatorView IndicatorView;

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private Xamarin.Forms.Frame BottomLayout;
        
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private Xamarin.Forms.StackLayout BottomLayoutContainer;

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private Welrito.Mobile.CustomControls.Buttons.WithConfig.CustomButton ScrollDownIcon;
        
        private void __InitComponentRuntime() {
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml<Subscription>(this, typeof(Subscription));
            SubscriptionTab = Xamarin.Forms.NameScopeExtensions.FindByName<PrismTabContentViewBase>(this, "SubscriptionTab");
            CarouselView = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.CarouselView>(this, "CarouselView");
            IndicatorView = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.IndicatorView>(this, "IndicatorView");
            BottomLayout = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.Frame>(this, "BottomLayout");
            BottomLayoutContainer = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.StackLayout>(this, "BottomLayoutContainer");
            ScrollDownIcon = Xamarin.Forms.NameScopeExtensions.FindByName<Welrito.Mobile.CustomControls.Buttons.WithConfig.CustomButton>(this, "ScrollDownIcon");
        }
    }
}

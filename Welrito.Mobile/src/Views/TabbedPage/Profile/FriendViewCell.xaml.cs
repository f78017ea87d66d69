/*
 * A compiled-XAML view that exposes a bindable BasePage property, so markup or bindings can hand
 * it the page that hosts it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Welrito.Mobile.Views.Base;
using Welrito.Mobile.ViewModels.TabbedPage.Profile;

namespace Welrito.Mobile.Views.TabbedPage.Profile {

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FriendViewCell : ContentView {

        public PrismPageBase BasePage{
            get{ return (PrismPageBase)GetValue(BasePageProperty); }
            set{ SetValue(BasePageProperty, value); }
        }
        /// <summary>
        /// No default value is given, so BasePage stays null until markup or a binding sets it.
        /// </summary>
        public static readonly BindableProperty BasePageProperty = BindableProperty.Create(
            propertyName: "BasePage",
            returnType: typeof(PrismPageBase),
            declaringType: typeof(FriendViewCell));
  
        public FriendViewCell(){
            // Loads the compiled XAML layout.
            InitializeComponent();
        }

    }
}

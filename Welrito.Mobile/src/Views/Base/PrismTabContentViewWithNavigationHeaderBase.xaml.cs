/*
 * Adds a bindable Header view to the tab content view base, so XAML or bindings can supply it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Base
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrismTabContentViewWithNavigationHeaderBase : PrismTabContentViewBase
    {
        /// <summary>
        /// Registered with no default value, so Header reads null until a view is assigned.
        /// </summary>
        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(
            "Header",
            typeof(View),
            typeof(PrismTabContentViewWithNavigationHeaderBase));

        public View Header
        {
            get => (View)GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        /// <summary>
        /// Loads the markup compiled at build time.
        /// </summary>
        public PrismTabContentViewWithNavigationHeaderBase()
			=> InitializeComponent();
    }
}

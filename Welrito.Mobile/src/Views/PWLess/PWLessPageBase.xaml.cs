/*
 * Abstract base page that places a caller-supplied View inside Container and pads it according to
 * screen size. Assigning ContentView triggers OnContentViewChanged, which moves the new view into
 * Container, while OnScreenSizeAllocated sets Container's padding from the current page width.
 */
using NLog;
using Welrito.Mobile.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.PWLess
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public abstract partial class PWLessPageBase : PrismPageWithNavigationHeaderBase
    {
        /// <summary>
        /// The binding default is OneTime, so a binding on ContentView applies its value once.
        /// </summary>
        public static readonly BindableProperty ContentViewProperty =
            BindableProperty.Create(nameof(ContentView), typeof(View), typeof(PWLessPageBase),
                defaultBindingMode: BindingMode.OneTime,
                propertyChanged: OnContentViewChanged);

        protected PWLessPageBase(Logger logger) : base(logger)
        {
            this.InitializeComponent();
        }

        public View ContentView
        {
            get => (View) this.GetValue(ContentViewProperty);
            set => this.SetValue(ContentViewProperty, value);
        }

        protected override void OnScreenSizeAllocated(Enums.DeviceScreenSize screenSize)
        {
            // Width 400 gives 40 on Small or Medium and 60 on Large; any other size gets 0.
            var pad = screenSize switch
            {
                Enums.DeviceScreenSize.Small => 0.1 * this.Width,
                Enums.DeviceScreenSize.Medium => 0.1 * this.Width,
                Enums.DeviceScreenSize.Large => 0.15 * this.Width,
                _ => 0
            };
            // The computed value pads left and right; top and bottom are fixed at 40.
            this.Container.Padding = new Thickness(pad, 40);
        }

        private static void OnContentViewChanged(BindableObject bindable,
            object oldvalue,
            object newvalue)
        {
            if (bindable is not PWLessPageBase page)
            {
                return;
            }

            // A null or non-View value leaves Container's current content unchanged.
            if (newvalue is not View newView)
            {
                return;
            }

            page.Container.Content = newView;
        }
    }
}

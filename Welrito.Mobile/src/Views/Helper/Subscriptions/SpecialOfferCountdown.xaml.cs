/*
 * A Grid-based control that shows a bindable title in its TitleLabel and clips its Container to a
 * rounded rectangle with 5-unit corners the size of the control. The title reaches the label
 * through the property-changed callback, and the clip is rebuilt in OnSizeAllocated only when the
 * IsSizeAllocated check against the last stored size passes.
 */
using Welrito.Mobile.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;

namespace Welrito.Mobile.Views.Helper.Subscriptions
{
    public partial class SpecialOfferCountdown : Grid
    {
        private double _previousWidth;
        private double _previousHeight;
        /// <summary>
        /// With OneTime mode, a bound source sets the title once and later source changes are not
        /// applied.
        /// </summary>
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title),
            typeof(string), typeof(SpecialOfferCountdown), null, BindingMode.OneTime, propertyChanged: OnTitleChanged);

        private static void OnTitleChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            // A null or non-string new value leaves the label's current text unchanged.
            if (bindable is SpecialOfferCountdown control && newvalue is string text)
            {
                control.TitleLabel.Text = text;
            }
        }

        public string Title
        {
            get => (string) GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }
        
        public SpecialOfferCountdown()
        {
            InitializeComponent();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            if (!this.IsSizeAllocated(_previousWidth, _previousHeight))
            {
                return;
            }
            
            // The stored size is what the next allocation's IsSizeAllocated check compares
            // against.
            _previousHeight = height;
            _previousWidth = width;
            Container.Clip = new RoundRectangleGeometry(new CornerRadius(5), new Rect(0, 0, width, height));
        }
    }
}

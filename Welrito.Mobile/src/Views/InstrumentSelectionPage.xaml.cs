/*
 * Code-behind for a Xamarin.Forms page that exposes its binding context as the typed view model,
 * remembers the last accepted width, and passes any added child implementing IHasSkia to the base
 * page's RegisterSkiaComponent.
 */
using System;
using Welrito.Mobile.Common;
using Welrito.Mobile.ViewModels;
using Welrito.Mobile.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InstrumentSelectionPage : PrismPageBase
    {
        /// <summary>
        /// Starts at 0, so the first positive width always passes the change check.
        /// </summary>
        private double _prevWidth = 0;
        
        /// <summary>
        /// Null when BindingContext is another type.
        /// </summary>
        public InstrumentSelectionPageViewModel TypedBindingContext => BindingContext as InstrumentSelectionPageViewModel;

        public InstrumentSelectionPage()
        {
            InitializeComponent();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // A width of 360 followed by 360.05 returns early, because the change is under 0.1.
            if (width <= 0 || Math.Abs(width - _prevWidth) < 0.1)
            {
                return;
            }
            _prevWidth = width;
        }

        private void Element_OnChildAdded(object sender, ElementEventArgs e)
        {
            if (e.Element is IHasSkia h)
            {
                RegisterSkiaComponent(h);
            }
        }
    }
}

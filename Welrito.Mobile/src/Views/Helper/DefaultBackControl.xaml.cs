/*
 * Header control with an optional back arrow beside a title, whose left and right margins follow
 * the arrow wrapper's width and whose arrow visibility follows IsShowBackButton.
 */
using System;
using Welrito.Mobile.CustomControls.Util;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.CustomControls.Buttons.WithConfig;
using Xamarin.Forms;
using Label = Xamarin.Forms.Label;

namespace Welrito.Mobile.Views.Helper
{
    public partial class DefaultBackControl : ContentView
    {
        /// <summary>
        /// Defaults to true, so the arrow shows unless turned off; the change callback applies each
        /// new value to the wrapper.
        /// </summary>
        public static readonly BindableProperty IsShowBackButtonProperty =
            BindableProperty.Create(
                nameof(IsShowBackButton),
                typeof(bool),
                typeof(DefaultBackControl),
                true, BindingMode.TwoWay,
                propertyChanged: IsShowBackButtonChanged);

        public bool IsShowBackButton
        {
            get => (bool) GetValue(IsShowBackButtonProperty);
            set => SetValue(IsShowBackButtonProperty, value);
        }

        public DefaultBackControl()
        {
            InitializeComponent();
            this.ArrowWrapper.SizeChanged += ArrowWrapperOnSizeChanged;
        }

        void ArrowWrapperOnSizeChanged(object sender, EventArgs e)
        {
            // Using the arrow width on both sides keeps the title's margins symmetric, e.g. a
            // 40-wide arrow gives 40 left and 40 right, keeping top and bottom.
            this.TitleLabel.Margin = new Thickness(this.ArrowWrapper.Width, this.TitleLabel.Margin.Top, this.ArrowWrapper.Width, this.TitleLabel.Margin.Bottom);
        }

        private static void IsShowBackButtonChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if(!(bindable is DefaultBackControl control))
                return;

            bool isShowBackButton;
            // Values that are not bool leave the arrow's visibility unchanged.
            if (newValue is bool value)
                isShowBackButton = value;
            else
                return;

            control.IsShowBackButton = isShowBackButton;

            // The wrapper is found by name inside the control; if none matches, nothing changes.
            var arrowWrapper = LayoutSearchUtil.FindElementRecursively<ContentView>(control, "ArrowWrapper");
            if (arrowWrapper != null)
            {
                arrowWrapper.IsVisible = isShowBackButton;
            }
        }
    }
}

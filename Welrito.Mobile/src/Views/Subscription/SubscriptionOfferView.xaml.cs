/*
 * Renders one subscription offer whose border shows whether it is selected. The bindable
 * IsSelected property colours Container's border purple when true and transparent when false.
 * Container's top and bottom padding is recomputed from which child elements are visible, both
 * when the binding context changes and when the header label's visibility changes. Whenever
 * SavingFrame gets a positive height, it is shifted upward by half that height.
 */
using System;
using Welrito.Mobile.Resources;
using Xamarin.Forms;

namespace Welrito.Mobile.Views.Subscription
{
    public partial class SubscriptionOfferView : ContentView
    {
        /// <summary>
        /// Two-way by default, so a selection made on the view is written back to the bound source.
        /// </summary>
        public static readonly BindableProperty IsSelectedProperty =
            BindableProperty.Create(nameof(IsSelected), typeof(bool),
                typeof(SubscriptionOfferView), default(bool), BindingMode.TwoWay, null,
                OnIsSelectedChanged);

        static void OnIsSelectedChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var ctrl = (SubscriptionOfferView) bindable;
            // A new value that is not a bool leaves the border unchanged.
            if (!(newvalue is bool val))
            {
                return;
            }

            if (val)
            {
                ctrl.Container.BorderColor = ColorLoader.ColorPurple.FormsColor;
            }
            else
            {
                ctrl.Container.BorderColor = Color.Transparent;
            }
        }

        public bool IsSelected
        {
            get => (bool) GetValue(IsSelectedProperty);
            set => SetValue(IsSelectedProperty, value);
        }

        private static void SetContainerPadding(SubscriptionOfferView view)
        {
            // Example: header hidden and saving frame visible gives a top padding of 25. Header
            // visible gives 0.
            var topDistance = 0;
            if (!view.HeaderLabel.IsVisible)
            {
                topDistance = view.SavingFrame.IsVisible ? 25 : 15;
            }

            var bottomDistance = 15;
            if (view.SubPriceLabel.IsVisible)
            {
                // With the sub-price label visible, iOS uses -15, Android 0 and any other platform
                // 15.
                bottomDistance = Device.RuntimePlatform switch
                {
                    "iOS" => -15,
                    "Android" => 0,
                    _ => 15
                };
            }

            view.Container.Padding = new Thickness(0, topDistance, 0, bottomDistance);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            SetContainerPadding(this);
        }

        public SubscriptionOfferView()
        {
            InitializeComponent();
        }

        private void OnHeaderLabelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == IsVisibleProperty.PropertyName)
            {
                SetContainerPadding(this);
            }
        }

        private void SavingFrame_OnSizeChanged(object sender, EventArgs e)
        {
            // Sizes of zero or less, as before first layout, are skipped so the margin is never
            // set from them.
            if (SavingFrame.Height <= 0)
            {
                return;
            }

            // Example: a height of 40 gives a top margin of -20, so the frame straddles the
            // container's edge.
            SavingFrame.Margin = new Thickness(0, -(SavingFrame.Height / 2), 0, 0);
        }
    }
}

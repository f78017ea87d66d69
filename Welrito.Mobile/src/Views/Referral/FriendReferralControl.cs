/*
 * Draws a fixed row of PassCount circular frames and rebuilds it from scratch whenever
 * ReferralUsed, ItemSize or IconSize changes, replacing Content with the new row. The first
 * ReferralUsed circles are filled and ticked; the rest stay outlined and show their 1-based
 * position.
 */
using Xamarin.Forms;

namespace Welrito.Mobile.Views.Referral
{
    /// <summary>
    /// The friend passes in a row: one circle per pass, the used ones filled and ticked, the rest
    /// open. ReferralUsed above the number of passes fills them all.
    /// </summary>
    public class FriendReferralControl : ContentView
    {
        /// <summary>
        /// Fixed number of circles; ReferralUsed only decides how many of them are filled.
        /// </summary>
        public const int PassCount = 5;

        public static readonly BindableProperty ReferralUsedProperty =
            BindableProperty.Create(nameof(ReferralUsed), typeof(int), typeof(FriendReferralControl), 0, propertyChanged: OnLayoutPropertyChanged);

        public static readonly BindableProperty ItemSizeProperty =
            BindableProperty.Create(nameof(ItemSize), typeof(double), typeof(FriendReferralControl), 40d, propertyChanged: OnLayoutPropertyChanged);

        public static readonly BindableProperty IconSizeProperty =
            BindableProperty.Create(nameof(IconSize), typeof(double), typeof(FriendReferralControl), 16d, propertyChanged: OnLayoutPropertyChanged);

        public int ReferralUsed
        {
            get => (int)GetValue(ReferralUsedProperty);
            set => SetValue(ReferralUsedProperty, value);
        }

        public double ItemSize
        {
            get => (double)GetValue(ItemSizeProperty);
            set => SetValue(ItemSizeProperty, value);
        }

        public double IconSize
        {
            get => (double)GetValue(IconSizeProperty);
            set => SetValue(IconSizeProperty, value);
        }

        public FriendReferralControl()
        {
            // Builds once with the defaults, since the change handlers do not fire for values
            // equal to them.
            BuildPasses();
        }

        private static void OnLayoutPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((FriendReferralControl)bindable).BuildPasses();
        }

        /// <summary>
        /// Each call discards the old row, so every property change costs a full rebuild of all
        /// circles.
        /// </summary>
        private void BuildPasses()
        {
            var row = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 8, HorizontalOptions = LayoutOptions.Center };
            for (var i = 0; i < PassCount; i++)
            {
                // With ReferralUsed 2, circles 0 and 1 are filled and ticked while the rest show
                // 3, 4 and 5; a value of 5 or more fills all, zero or below fills none.
                var used = i < ReferralUsed;
                row.Children.Add(new Frame
                {
                    HasShadow = false,
                    Padding = 0,
                    WidthRequest = ItemSize,
                    HeightRequest = ItemSize,
                    CornerRadius = (float)(ItemSize / 2),
                    BorderColor = Color.FromHex("#7B61FF"),
                    BackgroundColor = used ? Color.FromHex("#7B61FF") : Color.Transparent,
                    Content = new Label
                    {
                        Text = used ? "\u2713" : (i + 1).ToString(),
                        FontSize = IconSize,
                        TextColor = used ? Color.White : Color.FromHex("#7B61FF"),
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalTextAlignment = TextAlignment.Center
                    }
                });
            }

            Content = row;
        }
    }
}

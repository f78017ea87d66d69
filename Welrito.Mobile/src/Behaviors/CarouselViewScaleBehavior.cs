/*
 * Shrinks carousel items as they move away from the scroll position while the user scrolls. On
 * each Scrolled event it computes a scale for the first, centre and last visible items and writes
 * it to each item model's Scale. The scale falls linearly from 1 at an item's own position to
 * MinScale one item width away. Only horizontal, non-looping carousels whose items are
 * InstrumentGroupModel are handled.
 */
using System;
using System.Linq;
using Welrito.Mobile.Model;
using Xamarin.Forms;

namespace Welrito.Mobile.Behaviors
{
    public class CarouselViewScaleBehavior : Behavior<CarouselView>
    {
        /// <summary>
        /// Default 0.8: an item a full item width from the scroll offset is scaled to 80 %.
        /// </summary>
        public static readonly BindableProperty MinScaleProperty = BindableProperty.Create(
            "MinScale",
            typeof(double),
            typeof(CarouselViewScaleBehavior),
            0.8d,
            BindingMode.TwoWay);

        public double MinScale
        {
            get => (double)GetValue(MinScaleProperty);
            set => SetValue(MinScaleProperty, value);
        }

        protected override void OnAttachedTo(CarouselView bindable)
        {
            base.OnAttachedTo(bindable);
            // Subscribed on attach and removed on detach, so a detached carousel keeps no handler
            // from this behavior.
            bindable.Scrolled += OnScrolled;
        }

        protected override void OnDetachingFrom(CarouselView bindable)
        {
            base.OnDetachingFrom(bindable);
            bindable.Scrolled -= OnScrolled;
        }

        private void OnScrolled(object sender, ItemsViewScrolledEventArgs e)
        {
            var carouselView = (CarouselView)sender;
            // Positions are derived as index times item width, which only holds when the carousel
            // does not loop.
            if (carouselView.Loop)
            {
                throw new NotSupportedException("scale behavior does not support looping. To support this, scaling calculation must be changed");
            }

            if (carouselView.ItemsLayout.Orientation != ItemsLayoutOrientation.Horizontal)
            {
                throw new NotSupportedException("scale behavior only supports horizontal carousels");
            }

            var itemsSource = carouselView.ItemsSource?.Cast<object>().ToList();
            if (itemsSource == null || itemsSource.Count == 0)
            {
                return;
            }

            int centerIndex = e.CenterItemIndex;
            int lastIndex = e.LastVisibleItemIndex;
            int firstIndex = e.FirstVisibleItemIndex;
            // Item width is the carousel width minus both peek insets; e.g. 400 wide with 40 on
            // each side gives 320.
            double itemWidth = carouselView.Width - carouselView.PeekAreaInsets.HorizontalThickness;
            // Scale lost per unit of distance; with MinScale 0.8 and width 320 it is 0.2 / 320 =
            // 0.000625.
            double stepWidth = (1 - MinScale) / itemWidth;

            // Any negative visible index skips the update.
            if (firstIndex < 0 || centerIndex < 0 || lastIndex < 0)
            {
                return;
            }

            // If any of the three items is not an InstrumentGroupModel, no scale is changed at
            // all.
            if (
                !(itemsSource[firstIndex] is InstrumentGroupModel firstItem) ||
                !(itemsSource[centerIndex] is InstrumentGroupModel centerItem) ||
                !(itemsSource[lastIndex] is InstrumentGroupModel lastItem)
            )
            {
                return;
            }

            // Assumes items sit back to back at multiples of itemWidth with no spacing between
            // them.
            var firstItemPosX = firstIndex * itemWidth;
            var centerItemPosX = centerIndex * itemWidth;
            var lastItemPosX = lastIndex * itemWidth;

            // Example with width 320 and step 0.000625 at offset 160: item 0 at 0 gets 1 - 160 *
            // 0.000625 = 0.9, and item 1 at 320 also gets 0.9.
            var firstItemScale = 1 - (Math.Abs(firstItemPosX - e.HorizontalOffset) * stepWidth);
            var centerItemScale = 1 - (Math.Abs(centerItemPosX - e.HorizontalOffset) * stepWidth);
            var lastItemScale = 1 - (Math.Abs(lastItemPosX - e.HorizontalOffset) * stepWidth);

            firstItem.Scale = firstItemScale;
            centerItem.Scale = centerItemScale;
            lastItem.Scale = lastItemScale;
        }
    }
}

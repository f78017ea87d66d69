// Stand-in for PanCardView (CardsView, CarouselView): the properties and events our pages use.
// The view shows the item at SelectedIndex (items are views), keeps SelectedIndex within the items
// (or wraps it round when IsCyclical), and raises ItemDisappearing/ItemAppearing when the shown
// item changes. Panning is a touch gesture, which this machine lacks; pages move by SelectedIndex.
using System.Collections;
using System.Collections.Specialized;
using PanCardView.EventArgs;
using PanCardView.Extensions;
using Xamarin.Forms;

namespace PanCardView
{
    public delegate void CardsViewItemAppearingHandler(CardsView view, ItemAppearingEventArgs args);

    public delegate void CardsViewItemDisappearingHandler(CardsView view, ItemDisappearingEventArgs args);

    public class CardsView : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource), typeof(IEnumerable), typeof(CardsView),
            propertyChanged: (bindable, oldValue, newValue) => ((CardsView)bindable).OnItemsSourceChanged(oldValue, newValue));

        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(
            nameof(SelectedIndex), typeof(int), typeof(CardsView), -1, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((CardsView)bindable).OnSelectedIndexChanged((int)oldValue));

        public static readonly BindableProperty ItemsCountProperty = BindableProperty.Create(
            nameof(ItemsCount), typeof(int), typeof(CardsView), 0);

        public static readonly BindableProperty IsCyclicalProperty = BindableProperty.Create(
            nameof(IsCyclical), typeof(bool), typeof(CardsView), false);

        /// <summary>
        /// This property is only stored in this stub and changes nothing, since there is no panning
        /// here; in PanCardView it turns swiping between items by touch on or off.
        /// </summary>
        public static readonly BindableProperty IsPanInteractionEnabledProperty = BindableProperty.Create(
            nameof(IsPanInteractionEnabled), typeof(bool), typeof(CardsView), true);

        private int _shownIndex = -1;

        public event CardsViewItemAppearingHandler ItemAppearing;

        public event CardsViewItemDisappearingHandler ItemDisappearing;

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        /// <summary>
        /// The number of items; set by the view, read by bindings.
        /// </summary>
        public int ItemsCount
        {
            get => (int)GetValue(ItemsCountProperty);
            set => SetValue(ItemsCountProperty, value);
        }

        public bool IsCyclical
        {
            get => (bool)GetValue(IsCyclicalProperty);
            set => SetValue(IsCyclicalProperty, value);
        }

        public bool IsPanInteractionEnabled
        {
            get => (bool)GetValue(IsPanInteractionEnabledProperty);
            set => SetValue(IsPanInteractionEnabledProperty, value);
        }

        private void OnItemsSourceChanged(object oldValue, object newValue)
        {
            if (oldValue is INotifyCollectionChanged oldCollection)
            {
                oldCollection.CollectionChanged -= OnItemsCollectionChanged;
            }

            if (newValue is INotifyCollectionChanged newCollection)
            {
                newCollection.CollectionChanged += OnItemsCollectionChanged;
            }

            OnItemsCollectionChanged(null, null);
        }

        private void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ItemsCount = ItemsSource.Count();
            _shownIndex = -1;
            if (!Normalize())
            {
                ShowSelected();
            }
        }

        private void OnSelectedIndexChanged(int oldIndex)
        {
            if (!Normalize())
            {
                ShowSelected();
            }
        }

        /// <summary>
        /// Brings SelectedIndex within the items: wrapped round when cyclical, clamped otherwise,
        /// -1 when there are none. Returns true when it had to change it (the change shows the item).
        /// </summary>
        private bool Normalize()
        {
            var count = ItemsCount;
            var index = SelectedIndex;
            int normalized;
            if (count == 0)
            {
                normalized = -1;
            }
            else if (IsCyclical)
            {
                normalized = (index % count + count) % count;
            }
            else
            {
                normalized = index < 0 ? 0 : index >= count ? count - 1 : index;
            }

            if (normalized == index)
            {
                return false;
            }

            SelectedIndex = normalized;
            return true;
        }

        private void ShowSelected()
        {
            var index = SelectedIndex;
            if (index == _shownIndex)
            {
                return;
            }

            var previousIndex = _shownIndex;
            _shownIndex = index;
            if (previousIndex >= 0)
            {
                ItemDisappearing?.Invoke(this, new ItemDisappearingEventArgs(previousIndex));
            }

            var item = index >= 0 ? ItemsSource.ElementAt(index) : null;
            // The new item replaces Content at once, with no animation, and only the selected item
            // is ever present. PanCardView keeps the neighbouring cards laid out and animates
            // between them.
            Content = item as View ?? (item == null ? null : new Label { Text = item.ToString() });
            if (index >= 0)
            {
                ItemAppearing?.Invoke(this, new ItemAppearingEventArgs(index));
            }
        }
    }

    /// <summary>
    /// CarouselView adds nothing in this stub and behaves exactly as CardsView. In PanCardView it
    /// lays the items out side by side as a carousel.
    /// </summary>
    public class CarouselView : CardsView
    {
    }
}

namespace PanCardView.EventArgs
{
    /// <summary>
    /// These args carry only Index. PanCardView's also carry the item and the kind of interaction
    /// that caused the change.
    /// </summary>
    public class ItemAppearingEventArgs : System.EventArgs
    {
        public ItemAppearingEventArgs(int index) => Index = index;

        public int Index { get; }
    }

    public class ItemDisappearingEventArgs : System.EventArgs
    {
        public ItemDisappearingEventArgs(int index) => Index = index;

        public int Index { get; }
    }
}

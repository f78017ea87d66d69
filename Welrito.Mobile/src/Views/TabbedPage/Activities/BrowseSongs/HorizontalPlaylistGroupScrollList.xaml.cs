/*
 * Shows a titled, horizontally scrolling group of playlists and keeps its snapping in step with
 * the scroll direction. The bindable HeaderText and ItemsSource values are pushed into the
 * layout's first Label child and last CollectionView child. On each Scrolled event of
 * PlaylistGroup, the handler compares the centred item index with the previous one. It then flips
 * ItemsLayout between start and end snapping.
 */
using System;
using Welrito.Mobile.Model.TabbedPage.Activities.BrowseSongs;
using Welrito.Mobile.CustomControls;
using System.Linq;
using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using  Welrito.Mobile.Effects;


namespace  Welrito.Mobile.Views.TabbedPage.Activities.BrowseSongs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HorizontalPlaylistGroupScrollList : StackLayout
    {

        /// <summary>
        /// Centred item index from the previous Scrolled event, used to tell forward from backward
        /// scrolling.
        /// </summary>
        private int _currentItemIndex = 0;
        /// <summary>
        /// Item count, filled on the first scroll that finds a non-empty source; while it stays
        /// zero the count is retried on every event.
        /// </summary>
        private int _itemsLength = 0;
        

        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(HorizontalPlaylistGroupScrollList), null,
                BindingMode.OneWay,
                propertyChanged: ItemsSourcePropertyChanged);

        public static readonly BindableProperty HeaderTextProperty =
            BindableProperty.Create(nameof(HeaderText), typeof(string), typeof(HorizontalPlaylistGroupScrollList), null,
                BindingMode.OneWay,
                propertyChanged: HeadlineTextPropertyChanged);

        public static readonly BindableProperty ItemTapCommandProperty =
            BindableProperty.Create(nameof(ItemTapCommand), typeof(ICommand), typeof(HorizontalPlaylistGroupScrollList), null,
                BindingMode.OneWay);


        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public string HeaderText
        {
            get => (string)GetValue(HeaderTextProperty);
            set => SetValue(HeaderTextProperty, value);
        }

        public ICommand ItemTapCommand
        {
            get => (ICommand)GetValue(ItemTapCommandProperty);
            set => SetValue(ItemTapCommandProperty, value);
        }

        public HorizontalPlaylistGroupScrollList()
        {
            InitializeComponent();

            PlaylistGroup.Scrolled += PlaylistGroup_Scrolled;
        }

        private void PlaylistGroup_Scrolled(object sender, ItemsViewScrolledEventArgs e)
        {
            if (!(sender is CollectionView collectionView))
            {
                return;
            }

            if (_itemsLength <= 0)
            {
                // Cast to PlaylistModel throws if the source holds any other item type.
                var playlistItems = collectionView.ItemsSource.Cast<PlaylistModel>();
                var playlists = playlistItems.ToList();
                if (playlists.Any())
                {
                    _itemsLength = playlists.Count();
                }
            }

            // With 10 items, moving the centre from 3 to 4 while snapping to End switches to
            // Start, as does reaching index 1; the alignment test keeps it from being reassigned
            // on every event.
            if ((e.CenterItemIndex == 1 || e.CenterItemIndex > _currentItemIndex) && ItemsLayout.SnapPointsAlignment == SnapPointsAlignment.End)
            {
                ItemsLayout.SnapPointsAlignment = SnapPointsAlignment.Start;
            }
            else if ((e.CenterItemIndex == (_itemsLength - 2) || e.CenterItemIndex < _currentItemIndex) && ItemsLayout.SnapPointsAlignment == SnapPointsAlignment.Start)
            {
                ItemsLayout.SnapPointsAlignment = SnapPointsAlignment.End;
            }

            // Saved after the comparison so the next event measures direction against this one.
            _currentItemIndex = e.CenterItemIndex;
        }

        /// <summary>
        /// A null header is ignored, so the label keeps its previous text; the text only lands if
        /// the first child is a Label.
        /// </summary>
        private static void HeadlineTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is StackLayout stackLayout == false || newValue == null)
            {
                return;
            }

            var childrens = stackLayout.Children;
            if (childrens == null)
            {
                return;
            }

            if (childrens.FirstOrDefault() is Label label)
            {
                label.Text = newValue.ToString();
            }
        }

        private static void ItemsSourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is StackLayout stackLayout == false)
            {
                return;
            }

            var childrens = stackLayout.Children;
            if (childrens == null)
            {
                return;
            }
            
            // Takes the last CollectionView child; if there is none, the new source is dropped.
            if (childrens.LastOrDefault(c => c is CollectionView) is CollectionView collectionView)
            {
                collectionView.ItemsSource = (IEnumerable)newValue;
            }
        }

    }
}

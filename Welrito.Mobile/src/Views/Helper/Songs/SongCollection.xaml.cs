/*
 * A reusable song list view that swaps its control template according to DisplayMode and hands the
 * bound song source to whichever inner view that template provides: a CollectionView, a
 * CarouselView nested in a StackLayout, or a bindable StackLayout. Bindable property callbacks
 * drive this. SongItemsSource changes go through SetItemSourceToBindableView, which finds the
 * inner view by walking Children, and Headline changes add a header to the CollectionView. The
 * constructor subscribes to a subscription-state event and copies the premium flag onto every
 * current item that implements IHasSongInfo. Because the lookups read the children of the current
 * template, changing DisplayMode alone does not re-send an item source that was set earlier.
 */
using NLog;
using Prism;
using Prism.Events;
using Welrito.Mobile.Model.TabbedPage.Activities;
using Welrito.Mobile.Model.TabbedPage.Activities.BrowseSongs;
using Welrito.Mobile.Resources;
using Welrito.Mobile.Theming;
using Welrito.Mobile.ViewModels._Helper.SubscriptionsStateFetcher;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using DisplayMode = Welrito.Mobile.Views.TabbedPage.DisplayMode;

namespace Welrito.Mobile.Views.Helper.Songs
{
    public partial class SongCollection : ContentView
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public static readonly BindableProperty SongItemsSourceProperty =
            BindableProperty.Create(nameof(SongItemsSource), typeof(IEnumerable), typeof(SongCollection),
                propertyChanged: SongItemSourcePropertyChanged);

        /// <summary>
        /// The change callback runs only when the value actually changes, so this CollectionView
        /// default by itself does not make DisplayModePropertyChanged pick a template.
        /// </summary>
        public static readonly BindableProperty DisplayModeProperty =
            BindableProperty.Create(nameof(DisplayMode), typeof(DisplayMode), typeof(SongCollection), DisplayMode.CollectionView,
                BindingMode.TwoWay, propertyChanged: DisplayModePropertyChanged);

        public static readonly BindableProperty HeadlineProperty =
            BindableProperty.Create(nameof(Headline), typeof(string), typeof(SongCollection), string.Empty,
                BindingMode.TwoWay, propertyChanged: HeadlinePropertyChanged);

        public static readonly BindableProperty IsShowHeadlineProperty =
            BindableProperty.Create(nameof(IsShowHeadline), typeof(bool), typeof(SongCollection), false, BindingMode.TwoWay);

        public static readonly BindableProperty ClientPlaylistWithGeneralTrackSourceProperty =
            BindableProperty.Create(nameof(ClientPlaylistWithGeneralTrackSource), typeof(PlaylistWithGeneralTracksModel), typeof(SongCollection));
        
        #region Public Properties

        public IEnumerable SongItemsSource
        {
            get => (IEnumerable)GetValue(SongItemsSourceProperty);
            set => SetValue(SongItemsSourceProperty, value);
        }

        public DisplayMode DisplayMode
        {
            get => (DisplayMode)GetValue(DisplayModeProperty);
            set => SetValue(DisplayModeProperty, value);
        }

        public string Headline
        {
            get => (string)GetValue(HeadlineProperty);
            set => SetValue(HeadlineProperty, value);
        }

        public bool IsShowHeadline
        {
            get => (bool)GetValue(IsShowHeadlineProperty);
            set => SetValue(IsShowHeadlineProperty, value);
        }

        public PlaylistWithGeneralTracksModel ClientPlaylistWithGeneralTrackSource
        {
            get => (PlaylistWithGeneralTracksModel)GetValue(ClientPlaylistWithGeneralTrackSourceProperty);
            set => SetValue(ClientPlaylistWithGeneralTrackSourceProperty, value);
        }

        #endregion
        

        public SongCollection()
        {
            // The handler reads SongItemsSource each time the event fires, so it always updates
            // whatever source is bound at that moment rather than the one present at construction.
            App.ResolvePrismService<IEventAggregator>().GetEvent<SubscriptionStateChangedEvent>().Subscribe((hasSubscription) =>
            {
                try
                {
                    // Items that do not implement IHasSongInfo are skipped, and a null source
                    // yields an empty sequence. For example, a source of three items where two
                    // implement the interface updates exactly those two.
                    IEnumerable<IHasSongInfo> songs = (SongItemsSource)?.Cast<object>().Where((i) => i is IHasSongInfo).Cast<IHasSongInfo>() ?? Enumerable.Empty<IHasSongInfo>();
                    

                    foreach (var song in songs)
                    {
                        song.IsUserPremium = hasSubscription;
                    }
                }
                catch (Exception e)
                {
                    // Failures are logged and swallowed so that an event raised from elsewhere
                    // does not throw through the publisher.
                    Logger.Error(e, "something went wrong when updating the subscription state on song collection");
                }
            });

            InitializeComponent();
        }

        /// <summary>
        /// Maps each mode to a resource key defined in this view's resources. A mode not listed in
        /// the switch leaves the current template unchanged.
        /// </summary>
        static void DisplayModePropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var displayMode = (DisplayMode) newvalue;
            var songCollection = (SongCollection) bindable;
            switch (displayMode)
            {
                case DisplayMode.CollectionView:
                    songCollection.ControlTemplate = (ControlTemplate) songCollection.Resources["ControlTemplateSongCollectionView"];
                    break;
                case DisplayMode.Carousel:
                    songCollection.ControlTemplate = (ControlTemplate) songCollection.Resources["ControlTemplateSongCarousel"];
                    break;
                case DisplayMode.StackLayout:
                    songCollection.ControlTemplate = (ControlTemplate) songCollection.Resources["ControlTemplateSongBindableStackLayout"];
                    break;
            }
        }

        static void SongItemSourcePropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            switch (newvalue)
            {
                case IEnumerable enumerable:
                    SetItemSourceToBindableView(bindable, enumerable);

                    break;
                // A null value does not match the IEnumerable type pattern, so it needs its own
                // case to clear the inner view's items.
                case null:
                    SetItemSourceToBindableView(bindable, null);
                    break;
            }
        }

        /// <summary>
        /// DisplayMode at call time decides which inner view is searched. If the expected child is
        /// missing, for example because the template is not applied yet, the method returns without
        /// doing anything.
        /// </summary>
        static void SetItemSourceToBindableView(BindableObject bindable, IEnumerable itemSource)
        {
            if(!(bindable is SongCollection songCollection)) return;

            IReadOnlyList<Element> children = songCollection.Children;

            switch (songCollection.DisplayMode)
            {
                case DisplayMode.CollectionView:
                    var collectionView = children?.FirstOrDefault((c) => c is CollectionView) as CollectionView;

                    if (collectionView == null) break;

                    collectionView.ItemsSource = itemSource;

                    break;
                case DisplayMode.Carousel:
                    // In carousel mode the data context is the last StackLayout among the
                    // children, and the CarouselView is the first CarouselView inside it.
                    if (!(children?.LastOrDefault((c) => c is StackLayout) is StackLayout dataContextStackLayout)) break;

                    var carousel = dataContextStackLayout.Children?.FirstOrDefault((c) => c is CarouselView) as CarouselView;

                    if (carousel == null) break;

                    carousel.ItemsSource = itemSource;

                    break;
                case DisplayMode.StackLayout:
                    if (!(children?.FirstOrDefault((c) => c is StackLayout) is StackLayout bindableStackLayout)) break;

                    // In stack mode the items go to the last StackLayout nested inside the first
                    // StackLayout child, and a new SongEntryViewDataTemplate is assigned on every
                    // call.
                    if (bindableStackLayout.Children?.LastOrDefault((c) => c is StackLayout) is StackLayout rootStackLayout)
                    {
                        BindableLayout.SetItemsSource(rootStackLayout, itemSource);
                        BindableLayout.SetItemTemplate(rootStackLayout, new SongEntryViewDataTemplate());
                    }

                    break;
            }

        }

        private static void HeadlinePropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            // A null or empty headline returns early, which leaves any header set earlier in place
            // instead of removing it.
            if (!(bindable is SongCollection songCollection) || string.IsNullOrEmpty(newvalue?.ToString())) return;

            IReadOnlyList<Element> children = songCollection.Children;

            CollectionView collectionView;
            // Only CollectionView mode supports a header. Every other mode returns before any view
            // is built.
            switch (songCollection.DisplayMode)
            {
                case DisplayMode.CollectionView:
                    collectionView = children?.FirstOrDefault((c) => c is CollectionView) as CollectionView;
                    if (collectionView == null) return;
                    break;
                default:
                    return;
            }

            // The bold font family is resolved through the platform-specific font name taken from
            // the application resources.
            var smallBoldFont = ((Application)PrismApplicationBase.Current).Resources.GetPlatformFontName("Lato-Bold");

            var headerView = new ContentView()
            {
                BackgroundColor = ColorLoader.ColorWhisper.FormsColor
            };

			// The label is inset by 20 on the left, right and bottom, with no top margin, inside a
			// header whose background is the Whisper colour.
			var headlineLabel = new Label()
			{
				Text = newvalue.ToString(),
				Margin = new Thickness(20, 0, 20, 20),
				FontSize = ((Application)PrismApplicationBase.Current).Resources.GetResource<double>("FontSizeHero1"),
				FontFamily = smallBoldFont
			};

            headerView.Content = headlineLabel;
            // Assigning the header replaces any header set by an earlier headline change.
            collectionView.Header = headerView;
		}
	}
}

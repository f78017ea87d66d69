using System.Windows.Input;
using Welrito.Mobile.Effects;
using Xamarin.Forms;

namespace Welrito.Mobile.Views.TabbedPage.Activities.BrowseSongs
{
    /// <summary>
    /// A control that displays the cover art of a song plus its title.
    /// </summary>
    public partial class SongInfoItemView : Grid
    {
        #region Static Fields

        /// <summary>
        /// Gets the default size for a cover image.
        /// </summary>
        public const int DefaultItemSize = 149;

        /// <summary>
        /// The backing store for the <see cref="ItemSize" /> bindable property.
        /// </summary>
        public static readonly BindableProperty ItemSizeProperty = BindableProperty.Create(
            "ItemSize",
            typeof(int),
            typeof(SongInfoItemView),
            DefaultItemSize,
            BindingMode.OneTime,
            propertyChanged: OnItemSizeChanged);

        /// <summary>
        /// The backing store for the <see cref="ItemTappedCommand" /> bindable property.
        /// </summary>
        public static readonly BindableProperty ItemTappedCommandProperty = BindableProperty.Create(
            "ItemTappedCommand",
            typeof(ICommand),
            typeof(SongInfoItemView),
            null,
            BindingMode.OneTime,
            propertyChanged: OnItemTappedCommandChanged);

        #endregion

        #region Constructors and Destructors

        /// <inheritdoc />
        public SongInfoItemView()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the item size.
        /// </summary>
        /// <value>
        /// The size of cover image (and views width)
        /// </value>
        public int ItemSize
        {
            get { return (int)this.GetValue(ItemSizeProperty); }
            set { this.SetValue(ItemSizeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the item tapped command.
        /// </summary>
        /// <value>
        /// The item tapped command.
        /// </value>
        public ICommand ItemTappedCommand
        {
            get { return (ICommand)this.GetValue(ItemTappedCommandProperty); }
            set { this.SetValue(ItemTappedCommandProperty, value); }
        }

        #endregion

        #region Methods

        private static void OnItemSizeChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (!(bindable is SongInfoItemView control) || !(newvalue is int newSize))
            {
                return;
            }

            // Replaces the XAML's fixed 149 rows: the cover row follows the new size, the text row
            // sizes to its labels, and the 8-unit row holds the difficulty dots.
            control.RowDefinitions = new RowDefinitionCollection
                                     {
                                         new RowDefinition { Height = newSize },
                                         new RowDefinition { Height = GridLength.Auto },
                                         new RowDefinition { Height = 8 }
                                     };

            control.Image.HeightRequest = newSize;
            control.Image.WidthRequest = newSize;
            // The clip rectangle must match the image size, or the rounded corners fall inside or
            // outside the image. For example, an ItemSize of 120 gives a 120x120 image clipped to
            // 0,0,120,120 with a radius of 10.
            control.Image.Clip = new Xamarin.Forms.Shapes.RoundRectangleGeometry(
                new CornerRadius(10),
                new Rect(0, 0, newSize, newSize));

            // The tile is as wide as its cover, so titles truncate at that width.
            control.WidthRequest = newSize;
        }

        private static void OnItemTappedCommandChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (!(bindable is SongInfoItemView control))
            {
                return;
            }

            // This also drops the XAML recognizer, so a tap never runs both commands.
            control.GestureRecognizers.Clear();

            // A null command leaves the tile with no tap handler at all.
            if (!(newvalue is ICommand command))
            {
                return;
            }

            // The parameter is the BindingContext at this moment. A later context change does not
            // update it.
            control.GestureRecognizers.Add(
                new CustomGestureRecognizer
                {
                    Command = command,
                    CommandParameter = control.BindingContext
                });
        }

        #endregion
    }
}

/*
 * Builds a white Frame card holding a horizontal stack of a 24×24 image and a label. Both are
 * bound to the view's own properties with source this, so they work whatever BindingContext the
 * page gives the row. A tap recognizer on the whole view forwards Command and CommandParameter
 * through the same kind of binding. The corner radius is recomputed whenever either rounding flag
 * changes, and once at construction.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace Welrito.Mobile.CustomControls.BottomSheets
{
    /// <summary>
    /// One row of a bottom sheet: an icon and a text on a rounded card; a tap runs Command with
    /// CommandParameter. Rows of a group round only the group's outer corners
    /// (HasRoundedTop / HasRoundedBottom).
    /// </summary>
    public class SingleElementEntry : ContentView
    {
        /// <summary>
        /// Used when either end of the row is rounded; otherwise the radius is 0.
        /// </summary>
        private const float CornerRadius = 10f;

        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(SingleElementEntry));
        public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(nameof(ImageSource), typeof(ImageSource), typeof(SingleElementEntry));
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(SingleElementEntry));
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(SingleElementEntry));
        /// <summary>
        /// The change callback fires only on a real change from the default false, so rows that
        /// never set a flag rely on the constructor's call to UpdateCorners.
        /// </summary>
        public static readonly BindableProperty HasRoundedTopProperty = BindableProperty.Create(nameof(HasRoundedTop), typeof(bool), typeof(SingleElementEntry),
            false, propertyChanged: (bindable, _, __) => ((SingleElementEntry)bindable).UpdateCorners());
        public static readonly BindableProperty HasRoundedBottomProperty = BindableProperty.Create(nameof(HasRoundedBottom), typeof(bool), typeof(SingleElementEntry),
            false, propertyChanged: (bindable, _, __) => ((SingleElementEntry)bindable).UpdateCorners());

        private readonly Frame _card;

        public SingleElementEntry()
        {
            var image = new Image { WidthRequest = 24, HeightRequest = 24, VerticalOptions = LayoutOptions.Center };
            // Binding to this, not to the BindingContext, lets a page bind ImageSource from its
            // view model while the image reads it from the control.
            image.SetBinding(Image.SourceProperty, new Binding(nameof(ImageSource), source: this));
            var label = new Label { VerticalTextAlignment = TextAlignment.Center };
            label.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));

            _card = new Frame
            {
                Padding = new Thickness(16, 12),
                HasShadow = false,
                BackgroundColor = Color.White,
                Content = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 16, Children = { image, label } }
            };
            Content = _card;
            Margin = new Thickness(16, 0);

            var tap = new TapGestureRecognizer();
            // Routing the command through a binding means later changes to Command or
            // CommandParameter reach the recognizer without extra code.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(nameof(Command), source: this));
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding(nameof(CommandParameter), source: this));
            // The recognizer sits on the view itself, so a tap anywhere on the card, padding
            // included, runs the command.
            GestureRecognizers.Add(tap);
            // Needed because no change callback runs for the default values, so without this the
            // Frame keeps its own default radius instead of 0 for a middle row.
            UpdateCorners();
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public ImageSource ImageSource
        {
            get => (ImageSource)GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public bool HasRoundedTop
        {
            get => (bool)GetValue(HasRoundedTopProperty);
            set => SetValue(HasRoundedTopProperty, value);
        }

        public bool HasRoundedBottom
        {
            get => (bool)GetValue(HasRoundedBottomProperty);
            set => SetValue(HasRoundedBottomProperty, value);
        }

        /// <summary>
        /// For example, the first row of a group with HasRoundedTop true and HasRoundedBottom false
        /// gets 10, and a middle row with both false gets 0.
        /// </summary>
        private void UpdateCorners()
        {
            // A Forms Frame rounds all corners alike, so the card is rounded when either end is.
            _card.CornerRadius = HasRoundedTop || HasRoundedBottom ? CornerRadius : 0f;
        }
    }
}

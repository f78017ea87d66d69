/*
 * Builds a labelled single-line input: a description label, an inner Entry and an error label,
 * stacked vertically and each bound to a property of this control as source. Values set or bound
 * on the field flow into the inner views. Text flows both ways between the entry and the field,
 * and the keyboard type is passed through to the entry. Destroy cuts the Text link before the page
 * is dropped.
 */
using Xamarin.Forms;

namespace Welrito.Mobile.CustomControls
{
    /// <summary>
    /// A form field: a description above an entry, and an error message below it shown while
    /// IsError is set.
    /// </summary>
    public class FormEntry : ContentView
    {
        /// <summary>
        /// Shown in the 14-point label above the entry.
        /// </summary>
        public static readonly BindableProperty DescriptionProperty =
            BindableProperty.Create(nameof(Description), typeof(string), typeof(FormEntry));

        public static readonly BindableProperty ErrorMessageProperty =
            BindableProperty.Create(nameof(ErrorMessage), typeof(string), typeof(FormEntry));

        /// <summary>
        /// Defaults to false, so the error label starts hidden whatever ErrorMessage holds.
        /// </summary>
        public static readonly BindableProperty IsErrorProperty =
            BindableProperty.Create(nameof(IsError), typeof(bool), typeof(FormEntry), false);

        /// <summary>
        /// Defaults to Keyboard.Default and is bound to the entry's keyboard, so setting e.g.
        /// Keyboard.Numeric on the field changes the keyboard the entry shows.
        /// </summary>
        public static readonly BindableProperty KeyboardProperty =
            BindableProperty.Create(nameof(Keyboard), typeof(Keyboard), typeof(FormEntry), Keyboard.Default);

        public static readonly BindableProperty PlaceholderProperty =
            BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(FormEntry));

        /// <summary>
        /// Two-way by default, so a plain binding on the field writes the typed text back to its
        /// source.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(FormEntry), defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Held in a field so Destroy can unbind and unfocus the inner entry later.
        /// </summary>
        private readonly Entry _entry;

        public FormEntry()
        {
            var description = new Label { FontSize = 14 };
            description.SetBinding(Label.TextProperty, new Binding(nameof(Description), source: this));

            _entry = new Entry();
            // Two-way with this control as source: the entry's text and Text stay in step in both
            // directions.
            _entry.SetBinding(Entry.TextProperty, new Binding(nameof(Text), BindingMode.TwoWay, source: this));
            _entry.SetBinding(Entry.PlaceholderProperty, new Binding(nameof(Placeholder), source: this));
            // InputView.KeyboardProperty is the base property that Entry inherits, so the bound
            // keyboard applies to the entry.
            _entry.SetBinding(InputView.KeyboardProperty, new Binding(nameof(Keyboard), source: this));

            var error = new Label { FontSize = 12, TextColor = Color.FromHex("#F54040") };
            error.SetBinding(Label.TextProperty, new Binding(nameof(ErrorMessage), source: this));
            // Visibility tracks IsError; while hidden, the label takes no space in the stack.
            error.SetBinding(IsVisibleProperty, new Binding(nameof(IsError), source: this));

            // The order fixes the layout from the top: description, entry, error, 4 units apart.
            Content = new StackLayout { Spacing = 4, Children = { description, _entry, error } };
        }

        public string Description
        {
            get => (string) GetValue(DescriptionProperty);
            set => SetValue(DescriptionProperty, value);
        }

        public string ErrorMessage
        {
            get => (string) GetValue(ErrorMessageProperty);
            set => SetValue(ErrorMessageProperty, value);
        }

        public bool IsError
        {
            get => (bool) GetValue(IsErrorProperty);
            set => SetValue(IsErrorProperty, value);
        }

        public Keyboard Keyboard
        {
            get => (Keyboard) GetValue(KeyboardProperty);
            set => SetValue(KeyboardProperty, value);
        }

        public string Placeholder
        {
            get => (string) GetValue(PlaceholderProperty);
            set => SetValue(PlaceholderProperty, value);
        }

        public string Text
        {
            get => (string) GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        /// <summary>
        /// Detaches the inner entry from this field when the page is torn down.
        /// </summary>
        public void Destroy()
        {
            // Removes the Text binding first, so after this call the entry's text no longer
            // reaches Text or its bound source.
            _entry.RemoveBinding(Entry.TextProperty);
            // Then takes focus from the entry.
            _entry.Unfocus();
        }
    }
}

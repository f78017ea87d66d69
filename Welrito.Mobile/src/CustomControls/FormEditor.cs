/*
 * Wraps an inner Editor and an error Label in a vertical stack and exposes their settings as
 * bindable properties on the field itself. The constructor binds each inner view to this control
 * as source. Values set or bound on the field flow into the editor and label, and Text flows both
 * ways. Destroy cuts the Text link before the page goes away.
 */
using Xamarin.Forms;

namespace Welrito.Mobile.CustomControls
{
    /// <summary>
    /// A multi-line form field: an editor of a set height, and an error message below it shown
    /// while IsError is set.
    /// </summary>
    public class FormEditor : ContentView
    {
        /// <summary>
        /// -1 is the Forms value for no height request, so by default the editor sizes itself; the
        /// constructor binds this to the editor's HeightRequest.
        /// </summary>
        public static readonly BindableProperty EditorHeightRequestProperty =
            BindableProperty.Create(nameof(EditorHeightRequest), typeof(double), typeof(FormEditor), -1d);

        public static readonly BindableProperty ErrorMessageProperty =
            BindableProperty.Create(nameof(ErrorMessage), typeof(string), typeof(FormEditor));

        /// <summary>
        /// Drives the error label's visibility directly, so ErrorMessage can be set ahead of time
        /// and stays hidden until this turns true.
        /// </summary>
        public static readonly BindableProperty IsErrorProperty =
            BindableProperty.Create(nameof(IsError), typeof(bool), typeof(FormEditor), false);

        public static readonly BindableProperty PlaceholderProperty =
            BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(FormEditor));

        /// <summary>
        /// Two-way by default, so a view-model binding on the field receives what the user types
        /// without naming a mode.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(FormEditor), defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Kept as a field so Focus and Destroy can reach the inner editor after construction.
        /// </summary>
        private readonly Editor _editor;

        public FormEditor()
        {
            _editor = new Editor();
            // Two-way with this control as source: typing updates Text, and setting Text updates
            // the editor, which chains on to any outer binding on Text.
            _editor.SetBinding(Editor.TextProperty, new Binding(nameof(Text), BindingMode.TwoWay, source: this));
            _editor.SetBinding(Editor.PlaceholderProperty, new Binding(nameof(Placeholder), source: this));
            // HeightRequestProperty here is the inherited VisualElement property, applied to the
            // inner editor rather than the field.
            _editor.SetBinding(HeightRequestProperty, new Binding(nameof(EditorHeightRequest), source: this));

            var error = new Label { FontSize = 12, TextColor = Color.FromHex("#F54040") };
            error.SetBinding(Label.TextProperty, new Binding(nameof(ErrorMessage), source: this));
            // Visibility follows IsError, so the label takes no space in the stack while there is
            // no error.
            error.SetBinding(IsVisibleProperty, new Binding(nameof(IsError), source: this));

            // The order of the children puts the error below the editor, 4 units apart.
            Content = new StackLayout { Spacing = 4, Children = { _editor, error } };
        }

        public double EditorHeightRequest
        {
            get => (double) GetValue(EditorHeightRequestProperty);
            set => SetValue(EditorHeightRequestProperty, value);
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
        /// Puts the cursor into the editor.
        /// </summary>
        public new bool Focus() => _editor.Focus();

        /// <summary>
        /// Detaches the inner editor from this field when the page is torn down.
        /// </summary>
        public void Destroy()
        {
            // Removing the Text binding first means the editor's text no longer reaches Text or
            // the bound view model after this call.
            _editor.RemoveBinding(Editor.TextProperty);
            // Then takes focus from the inner editor, which stays in the layout.
            _editor.Unfocus();
        }
    }
}

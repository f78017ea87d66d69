// Stand-in for Syncfusion's SfTextInputLayout (Syncfusion.XForms.TextInputLayout, in the Xamarin
// Syncfusion.Core.XForms assembly): the properties our contact forms set. The layout shows the hint
// above its input view, frames the input in the focused or unfocused colour (the error colour while
// HasError) and shows ErrorText below it while HasError.
using Xamarin.Forms;

namespace Syncfusion.XForms.TextInputLayout
{
    public enum ContainerType
    {
        Filled,
        Outlined,
        None
    }

    public class LabelStyle
    {
        public string FontFamily { get; set; }
        public double FontSize { get; set; } = -1;
    }

    public class SfTextInputLayout : ContentView
    {
        public static readonly BindableProperty HintProperty = Create(nameof(Hint), typeof(string), null);
        public static readonly BindableProperty InputViewProperty = BindableProperty.Create(nameof(InputView), typeof(View),
            typeof(SfTextInputLayout), propertyChanged: (b, o, n) => ((SfTextInputLayout)b).OnInputViewChanged((View)o, (View)n));
        public static readonly BindableProperty HasErrorProperty = Create(nameof(HasError), typeof(bool), false);
        public static readonly BindableProperty ErrorTextProperty = Create(nameof(ErrorText), typeof(string), null);
        public static readonly BindableProperty ErrorColorProperty = Create(nameof(ErrorColor), typeof(Color), Color.FromHex("#B00020"));
        public static readonly BindableProperty ContainerTypeProperty = Create(nameof(ContainerType), typeof(ContainerType), ContainerType.Filled);
        public static readonly BindableProperty ContainerBackgroundColorProperty = Create(nameof(ContainerBackgroundColor), typeof(Color), Color.Transparent);
        public static readonly BindableProperty OutlineCornerRadiusProperty = Create(nameof(OutlineCornerRadius), typeof(double), 4d);
        public static readonly BindableProperty InputViewPaddingProperty = Create(nameof(InputViewPadding), typeof(Thickness), new Thickness(0));
        public static readonly BindableProperty FocusedColorProperty = Create(nameof(FocusedColor), typeof(Color), Color.Accent);
        public static readonly BindableProperty UnfocusedColorProperty = Create(nameof(UnfocusedColor), typeof(Color), Color.Gray);
        public static readonly BindableProperty FocusedStrokeWidthProperty = Create(nameof(FocusedStrokeWidth), typeof(double), 2d);
        public static readonly BindableProperty UnfocusedStrokeWidthProperty = Create(nameof(UnfocusedStrokeWidth), typeof(double), 1d);
        public static readonly BindableProperty HintLabelStyleProperty = Create(nameof(HintLabelStyle), typeof(LabelStyle), null);
        public static readonly BindableProperty ErrorLabelStyleProperty = Create(nameof(ErrorLabelStyle), typeof(LabelStyle), null);
        public static readonly BindableProperty ReserveSpaceForAssistiveLabelsProperty = Create(nameof(ReserveSpaceForAssistiveLabels), typeof(bool), true);

        private readonly Label _hintLabel = new Label();
        private readonly Frame _container = new Frame { HasShadow = false, Padding = 0 };
        private readonly Label _errorLabel = new Label();

        public SfTextInputLayout()
        {
            Content = new StackLayout { Spacing = 2, Children = { _hintLabel, _container, _errorLabel } };
            Update();
        }

        public string Hint { get => (string)GetValue(HintProperty); set => SetValue(HintProperty, value); }
        public View InputView { get => (View)GetValue(InputViewProperty); set => SetValue(InputViewProperty, value); }
        public bool HasError { get => (bool)GetValue(HasErrorProperty); set => SetValue(HasErrorProperty, value); }
        public string ErrorText { get => (string)GetValue(ErrorTextProperty); set => SetValue(ErrorTextProperty, value); }
        public Color ErrorColor { get => (Color)GetValue(ErrorColorProperty); set => SetValue(ErrorColorProperty, value); }
        public ContainerType ContainerType { get => (ContainerType)GetValue(ContainerTypeProperty); set => SetValue(ContainerTypeProperty, value); }
        public Color ContainerBackgroundColor { get => (Color)GetValue(ContainerBackgroundColorProperty); set => SetValue(ContainerBackgroundColorProperty, value); }
        public double OutlineCornerRadius { get => (double)GetValue(OutlineCornerRadiusProperty); set => SetValue(OutlineCornerRadiusProperty, value); }
        public Thickness InputViewPadding { get => (Thickness)GetValue(InputViewPaddingProperty); set => SetValue(InputViewPaddingProperty, value); }
        public Color FocusedColor { get => (Color)GetValue(FocusedColorProperty); set => SetValue(FocusedColorProperty, value); }
        public Color UnfocusedColor { get => (Color)GetValue(UnfocusedColorProperty); set => SetValue(UnfocusedColorProperty, value); }
        public double FocusedStrokeWidth { get => (double)GetValue(FocusedStrokeWidthProperty); set => SetValue(FocusedStrokeWidthProperty, value); }
        public double UnfocusedStrokeWidth { get => (double)GetValue(UnfocusedStrokeWidthProperty); set => SetValue(UnfocusedStrokeWidthProperty, value); }
        public LabelStyle HintLabelStyle { get => (LabelStyle)GetValue(HintLabelStyleProperty); set => SetValue(HintLabelStyleProperty, value); }
        public LabelStyle ErrorLabelStyle { get => (LabelStyle)GetValue(ErrorLabelStyleProperty); set => SetValue(ErrorLabelStyleProperty, value); }
        public bool ReserveSpaceForAssistiveLabels { get => (bool)GetValue(ReserveSpaceForAssistiveLabelsProperty); set => SetValue(ReserveSpaceForAssistiveLabelsProperty, value); }

        private static BindableProperty Create(string name, System.Type type, object defaultValue) =>
            BindableProperty.Create(name, type, typeof(SfTextInputLayout), defaultValue,
                propertyChanged: (bindable, oldValue, newValue) => ((SfTextInputLayout)bindable).Update());

        private void OnInputViewChanged(View oldView, View newView)
        {
            if (oldView != null)
            {
                oldView.Focused -= OnInputFocusChanged;
                oldView.Unfocused -= OnInputFocusChanged;
            }

            if (newView != null)
            {
                newView.Focused += OnInputFocusChanged;
                newView.Unfocused += OnInputFocusChanged;
            }

            _container.Content = newView;
            Update();
        }

        private void OnInputFocusChanged(object sender, FocusEventArgs e) => Update();

        private void Update()
        {
            var focused = InputView?.IsFocused == true;
            var lineColor = HasError ? ErrorColor : focused ? FocusedColor : UnfocusedColor;

            // The hint always sits above the input here, even while the input is empty and
            // unfocused; Syncfusion shows it inside an empty, unfocused input and floats it up on
            // focus.
            _hintLabel.Text = Hint;
            _hintLabel.TextColor = lineColor;
            _hintLabel.IsVisible = !string.IsNullOrEmpty(Hint);
            ApplyStyle(_hintLabel, HintLabelStyle);

            _container.Padding = InputViewPadding;
            // A Filled container only gets its background here; Syncfusion also draws a line along
            // the bottom of a filled container in the focused or unfocused colour.
            _container.BackgroundColor = ContainerType == ContainerType.None ? Color.Transparent : ContainerBackgroundColor;
            _container.CornerRadius = ContainerType == ContainerType.Outlined ? (float)OutlineCornerRadius : 0f;
            // The stroke widths here only decide whether the outline shows at all, as a Frame
            // border whatever the width; Syncfusion draws the outline at the given width.
            _container.BorderColor = ContainerType == ContainerType.Outlined && (focused ? FocusedStrokeWidth : UnfocusedStrokeWidth) > 0
                ? lineColor
                : Color.Transparent;

            _errorLabel.Text = HasError ? ErrorText : null;
            _errorLabel.TextColor = ErrorColor;
            _errorLabel.IsVisible = (HasError && !string.IsNullOrEmpty(ErrorText)) || ReserveSpaceForAssistiveLabels;
            ApplyStyle(_errorLabel, ErrorLabelStyle);
        }

        private static void ApplyStyle(Label label, LabelStyle style)
        {
            if (style == null)
            {
                return;
            }

            label.FontFamily = style.FontFamily;
            if (style.FontSize > 0)
            {
                label.FontSize = style.FontSize;
            }
        }
    }
}

/*
 * Provides a tappable button with a gradient backing whose bindable properties are copied onto
 * child views rather than rendered from a template. Command and CommandParameter go to one gesture
 * recognizer that the constructor attaches once, so later changes only retarget that same
 * instance. Each text, icon, text-color, size, font and line-break handler reaches a single lazily
 * built DefaultView, creating it on first use; only Text and IconIdentifier also make that view
 * the Content. Xamarin.Forms calls these handlers only when a value actually changes, so a
 * property left at its default never reaches the labels.
 */
using Welrito.Mobile.Effects;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.CustomControls.CustomContentView
{
    [Obsolete]
    public class GradientButton : GradientShadowContentView
    {
        /// <summary>
        /// The change handler copies the value into the shared recognizer, so the recognizer keeps
        /// its own reference to the command.
        /// </summary>
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(GradientButton), null, BindingMode.OneWay, null, CommandPropertyChanged);

        private static void CommandPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            // The cast holds because the property is registered on GradientButton, so only
            // GradientButton instances or subclasses reach this handler.
            GradientButton controlTemplatedView = (GradientButton)bindable;

            // Only a non-null ICommand is copied, so setting Command to null leaves the recognizer
            // with whatever command it held before.
            if (newvalue is ICommand newCommand)
            {
                controlTemplatedView._tapGestureRecognizer.Command = newCommand;
            }
        }

        public ICommand Command
        {
            get
            {
                return (ICommand)GetValue(CommandProperty);
            }

            set
            {
                SetValue(CommandProperty, value);
            }
        }

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(GradientButton), null, BindingMode.OneWay, null, CommandParameterPropertyChanged);

        private static void CommandParameterPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            GradientButton controlTemplatedView = (GradientButton)bindable;

            // Unlike Command, any value is copied, null included, so clearing the parameter clears
            // it on the recognizer too.
            controlTemplatedView._tapGestureRecognizer.CommandParameter = newvalue;
        }

        public object CommandParameter
        {
            get
            {
                return GetValue(CommandParameterProperty);
            }

            set
            {
                SetValue(CommandParameterProperty, value);
            }
        }

        public static readonly BindableProperty TapColorProperty =
            BindableProperty.Create(nameof(TapColor), typeof(Color), typeof(GradientButton), Color.Default, BindingMode.OneWay, null, TapColorPropertyChanged);

        private static void TapColorPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
        }

        public Color TapColor
        {
            get
            {
                return (Color)GetValue(TapColorProperty);
            }

            set
            {
                SetValue(TapColorProperty, value);
            }
        }

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(GradientButton), string.Empty, BindingMode.OneWay, null, TextPropertyChanged);

        private static void TextPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            GradientButton controlTemplatedView = (GradientButton)bindable;

            // Reading _defaultView.Value builds the DefaultView on first access, and assigning
            // Content afterwards shows it; repeated changes reuse the same instance.
            controlTemplatedView._defaultView.Value.DefaultTextLabel.Text = (string)newvalue;
            controlTemplatedView.Content = controlTemplatedView._defaultView.Value;
        }

        public string Text
        {
            get
            {
                return (string)GetValue(TextProperty);
            }

            set
            {
                SetValue(TextProperty, value);
            }
        }

        public static readonly BindableProperty IconIdentifierProperty =
            BindableProperty.Create(nameof(IconIdentifier), typeof(string), typeof(GradientButton), string.Empty, BindingMode.OneWay, null, IconIdentifierPropertyChanged);

        /// <summary>
        /// Writes to the icon label beside the text and also swaps in the default view.
        /// </summary>
        private static void IconIdentifierPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            GradientButton controlTemplatedView = (GradientButton)bindable;

            controlTemplatedView._defaultView.Value.DefaultIconIdentifierLabel.Text = (string)newvalue;
            controlTemplatedView.Content = controlTemplatedView._defaultView.Value;
        }

        public string IconIdentifier
        {
            get
            {
                return (string)GetValue(IconIdentifierProperty);
            }

            set
            {
                SetValue(IconIdentifierProperty, value);
            }
        }

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(GradientButton), Color.Default, BindingMode.OneWay, null, TextColorPropertyChanged);

        private static void TextColorPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            GradientButton controlTemplatedView = (GradientButton)bindable;

            // Only the label is updated and Content is left alone, so the color is kept on the
            // view even while other Content is shown, and appears once Text or IconIdentifier
            // swaps the view in.
            controlTemplatedView._defaultView.Value.DefaultTextLabel.TextColor = (Color)newvalue;
        }

        public Color TextColor
        {
            get
            {
                return (Color)GetValue(TextColorProperty);
            }

            set
            {
                SetValue(TextColorProperty, value);
            }
        }

        public static readonly BindableProperty IconTextColorProperty =
            BindableProperty.Create(nameof(IconTextColor), typeof(Color), typeof(GradientButton), Color.Default, BindingMode.OneWay, null, IconTextColorPropertyChanged);

        private static void IconTextColorPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            GradientButton controlTemplatedView = (GradientButton)bindable;

            // Colors only the icon label, separately from TextColor, which colors the text label.
            controlTemplatedView._defaultView.Value.DefaultIconIdentifierLabel.TextColor = (Color)newvalue;
        }

        public Color IconTextColor
        {
            get
            {
                return (Color)GetValue(IconTextColorProperty);
            }

            set
            {
                SetValue(IconTextColorProperty, value);
            }
        }

        /// <summary>
        /// The named size is cast to float because the property is declared as float and
        /// Device.GetNamedSize returns double; a boxed double would not match the declared type.
        /// </summary>
        public static readonly BindableProperty IconIdentifierSizeProperty =
            BindableProperty.Create(nameof(IconIdentifierSize), typeof(float), typeof(GradientButton), (float)Device.GetNamedSize(NamedSize.Default, typeof(Label)), BindingMode.OneWay, null, IconIdentifierSizePropertyChanged);

        private static void IconIdentifierSizePropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            GradientButton controlTemplatedView = (GradientButton)bindable;

            // The float widens to the label's double FontSize without loss.
            controlTemplatedView._defaultView.Value.DefaultIconIdentifierLabel.FontSize = (float)newvalue;
        }

        public float IconIdentifierSize
        {
            get
            {
                return (float)GetValue(IconIdentifierSizeProperty);
            }

            set
            {
                SetValue(IconIdentifierSizeProperty, value);
            }
        }

        /// <summary>
        /// No cast is needed here because this property is declared as double, the same type
        /// GetNamedSize returns.
        /// </summary>
        public static readonly BindableProperty TextSizeProperty =
            BindableProperty.Create(nameof(TextSize), typeof(double), typeof(GradientButton), Device.GetNamedSize(NamedSize.Default, typeof(Label)), BindingMode.OneWay, null, TextSizePropertyChanged);

        private static void TextSizePropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            GradientButton controlTemplatedView = (GradientButton)bindable;

            controlTemplatedView._defaultView.Value.DefaultTextLabel.FontSize = (double)newvalue;
        }

        public double TextSize
        {
            get
            {
                return (double)GetValue(TextSizeProperty);
            }

            set
            {
                SetValue(TextSizeProperty, value);
            }
        }

        public static readonly BindableProperty FontFamilyProperty =
            BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(GradientButton), string.Empty, BindingMode.OneWay, null, FontFamilyPropertyChanged);

        private static void FontFamilyPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            GradientButton controlTemplatedView = (GradientButton)bindable;

            // Applies only to the text label; the icon label keeps whatever font DefaultView gives
            // it.
            controlTemplatedView._defaultView.Value.DefaultTextLabel.FontFamily = (string)newvalue;
        }

        public string FontFamily
        {
            get
            {
                return (string)GetValue(FontFamilyProperty);
            }

            set
            {
                SetValue(FontFamilyProperty, value);
            }
        }

        public static readonly BindableProperty TextLineBreakModeProperty =
            BindableProperty.Create(nameof(TextLineBreakMode), typeof(LineBreakMode), typeof(GradientButton), LineBreakMode.WordWrap, BindingMode.OneWay, null, TextLineBreakModePropertyChanged);

        private static void TextLineBreakModePropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            GradientButton controlTemplatedView = (GradientButton)bindable;

            LineBreakMode lineBreakMode = (LineBreakMode)newvalue;

            // Wrap modes only set the mode. The three truncation modes also force MaxLines to 1,
            // so TailTruncation, for example, shows a single line cut at its end instead of
            // wrapping.
            switch (lineBreakMode)
            {
                case LineBreakMode.NoWrap:
                case LineBreakMode.WordWrap:
                case LineBreakMode.CharacterWrap:
                    controlTemplatedView._defaultView.Value.DefaultTextLabel.LineBreakMode = (LineBreakMode)newvalue;
                    break;
                case LineBreakMode.HeadTruncation:
                case LineBreakMode.TailTruncation:
                case LineBreakMode.MiddleTruncation:
                    controlTemplatedView._defaultView.Value.DefaultTextLabel.LineBreakMode = (LineBreakMode)newvalue;
                    controlTemplatedView._defaultView.Value.DefaultTextLabel.MaxLines = 1;
                    break;
                // Reached only by values outside the six named members, such as an integer cast to
                // LineBreakMode; the exception surfaces from the SetValue call.
                default:
                    throw new ArgumentOutOfRangeException($"Value \"{lineBreakMode}\" not supported.");
            }
        }

        public LineBreakMode TextLineBreakMode
        {
            get
            {
                return (LineBreakMode)GetValue(TextLineBreakModeProperty);
            }

            set
            {
                SetValue(TextLineBreakModeProperty, value);
            }
        }

        /// <summary>
        /// The constructor uses this as the initial HeightRequest, and callers can still override
        /// HeightRequest afterwards.
        /// </summary>
        public const int DefaultHeight = 45;

        /// <summary>
        /// One recognizer per button; the Command and CommandParameter handlers change it in place
        /// instead of replacing it, so it stays registered in GestureRecognizers.
        /// </summary>
        private readonly CustomGestureRecognizer _tapGestureRecognizer = new CustomGestureRecognizer();
        /// <summary>
        /// Lazy defers building the DefaultView until a handler first needs it. The initializer
        /// names a static method because field initializers cannot refer to instance members.
        /// </summary>
        private readonly Lazy<DefaultView> _defaultView = new Lazy<DefaultView>(CreateDefaultView);

        public GradientButton() : base()
        {
            // Start alignment without expansion keeps the button at its requested height instead
            // of stretching it inside a vertical layout.
            VerticalOptions = new LayoutOptions(LayoutAlignment.Start, false);
            HeightRequest = DefaultHeight;

            // Added once here; none of the property handlers add or remove recognizers.
            GestureRecognizers.Add(_tapGestureRecognizer);
        }

        private static DefaultView CreateDefaultView()
        {
            return new DefaultView();
        }

    }
}

// Stand-in for Syncfusion's SfSwitch (Syncfusion.XForms.Buttons, assembly
// Syncfusion.Buttons.XForms): IsOn, VisualType and the Cupertino on/off colours our CustomSwitch
// XAML sets. A tap flips IsOn; the switch then goes to the visual state "On" or "Off", whose
// setters give it the SwitchSettings for that state, and draws its track and thumb in those colours.
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    public enum VisualType
    {
        Default,
        Cupertino
    }

    /// <summary>
    /// Marks settings meant for the on state (x:TypeArguments="OnState").
    /// </summary>
    public sealed class OnState
    {
    }

    /// <summary>
    /// Marks settings meant for the off state (x:TypeArguments="OffState").
    /// </summary>
    public sealed class OffState
    {
    }

    public abstract class SwitchSettings
    {
        public Color ThumbColor { get; set; } = Color.White;
        public Color ThumbBorderColor { get; set; } = Color.Gray;
        public Color TrackColor { get; set; } = Color.LightGray;
        public Color TrackBorderColor { get; set; } = Color.Gray;
    }

    public class CupertinoSwitchSettings<TState> : SwitchSettings
    {
    }

    public class SfSwitch : ContentView
    {
        public static readonly BindableProperty IsOnProperty = BindableProperty.Create(
            nameof(IsOn), typeof(bool), typeof(SfSwitch), false, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((SfSwitch)bindable).GoToState());

        public static readonly BindableProperty VisualTypeProperty = BindableProperty.Create(
            nameof(VisualType), typeof(VisualType), typeof(SfSwitch), VisualType.Default);

        public static readonly BindableProperty SwitchSettingsProperty = BindableProperty.Create(
            nameof(SwitchSettings), typeof(SwitchSettings), typeof(SfSwitch),
            propertyChanged: (bindable, oldValue, newValue) => ((SfSwitch)bindable).Draw());

        private readonly Frame _track = new Frame { HasShadow = false, Padding = 2, CornerRadius = 12 };
        private readonly Frame _thumb = new Frame { HasShadow = false, Padding = 0, CornerRadius = 10, WidthRequest = 20, HeightRequest = 20 };

        public SfSwitch()
        {
            _track.Content = _thumb;
            Content = _track;
            GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => IsOn = !IsOn) });
            Draw();
        }

        public bool IsOn
        {
            get => (bool)GetValue(IsOnProperty);
            set => SetValue(IsOnProperty, value);
        }

        public VisualType VisualType
        {
            get => (VisualType)GetValue(VisualTypeProperty);
            set => SetValue(VisualTypeProperty, value);
        }

        public SwitchSettings SwitchSettings
        {
            get => (SwitchSettings)GetValue(SwitchSettingsProperty);
            set => SetValue(SwitchSettingsProperty, value);
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            GoToState();
        }

        private void GoToState()
        {
            VisualStateManager.GoToState(this, IsOn ? "On" : "Off");
            Draw();
        }

        private void Draw()
        {
            var settings = SwitchSettings;
            _thumb.HorizontalOptions = IsOn ? LayoutOptions.End : LayoutOptions.Start;
            if (settings == null)
            {
                return;
            }

            _track.BackgroundColor = settings.TrackColor;
            _track.BorderColor = settings.TrackBorderColor;
            _thumb.BackgroundColor = settings.ThumbColor;
            _thumb.BorderColor = settings.ThumbBorderColor;
        }
    }
}

/*
 * Draws a tuner from bindable values: labels for the played note and frequency, a horizontal scale
 * with a mark for the reference pitch and a moving needle, and a row with the bounds and a
 * reference stepper. Every bindable property goes through one change callback into UpdateDisplay.
 * The scale's SizeChanged runs it again, because the mark positions depend on the laid-out width.
 * The minus and plus buttons write Value, which is two-way, so the new reference travels back to
 * its binding source and redraws through the same callback.
 */
using System;
using Xamarin.Forms;

namespace Welrito.Mobile.CustomControls.Tuner
{
    /// <summary>
    /// The chromatic tuner's display: the played note name, the played frequency and a needle on a
    /// scale from MinRange to MaxRange Hz. The scale is labelled at MinValue and MaxValue; the
    /// centre mark is the reference pitch (Value). The needle turns green while the played
    /// frequency is within InTuneToleranceInCents of the reference. The user sets the reference
    /// (two-way) a hertz at a time between MinValue and MaxValue.
    /// </summary>
    public class Tuner : ContentView
    {
        /// <summary>
        /// Allowed distance from the reference in cents, a hundredth of a semitone; e.g. 441 Hz
        /// against 440 is about 3.9 cents and counts as in tune, while 442 Hz is about 7.9 and does
        /// not.
        /// </summary>
        private const double InTuneToleranceInCents = 5;
        /// <summary>
        /// Height shared by the scale, the centre mark and the needle, so both marks span the full
        /// scale.
        /// </summary>
        private const double ScaleHeight = 60;

        public static readonly BindableProperty PlayedToneProperty = BindableProperty.Create(
            nameof(PlayedTone), typeof(string), typeof(Tuner), string.Empty, propertyChanged: OnDisplayChanged);

        public static readonly BindableProperty PlayedHzProperty = BindableProperty.Create(
            nameof(PlayedHz), typeof(double), typeof(Tuner), 0d, propertyChanged: OnDisplayChanged);

        /// <summary>
        /// Defaults to 440 and is two-way, so the stepper buttons push the new reference back out
        /// to the binding.
        /// </summary>
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(
            nameof(Value), typeof(double), typeof(Tuner), 440d, BindingMode.TwoWay, propertyChanged: OnDisplayChanged);

        /// <summary>
        /// Range of the drawn scale; with the defaults of 426 to 454 the span is 28 Hz, and 440
        /// sits in the middle.
        /// </summary>
        public static readonly BindableProperty MinRangeProperty = BindableProperty.Create(
            nameof(MinRange), typeof(double), typeof(Tuner), 426d, propertyChanged: OnDisplayChanged);

        public static readonly BindableProperty MaxRangeProperty = BindableProperty.Create(
            nameof(MaxRange), typeof(double), typeof(Tuner), 454d, propertyChanged: OnDisplayChanged);

        /// <summary>
        /// Bounds used by the stepper buttons and the end labels; a Value set through a binding is
        /// taken as given.
        /// </summary>
        public static readonly BindableProperty MinValueProperty = BindableProperty.Create(
            nameof(MinValue), typeof(double), typeof(Tuner), 430d, propertyChanged: OnDisplayChanged);

        public static readonly BindableProperty MaxValueProperty = BindableProperty.Create(
            nameof(MaxValue), typeof(double), typeof(Tuner), 450d, propertyChanged: OnDisplayChanged);

        private readonly Label _toneLabel;
        private readonly Label _hzLabel;
        private readonly Label _minValueLabel;
        private readonly Label _maxValueLabel;
        private readonly Label _valueLabel;
        private readonly AbsoluteLayout _scale;
        private readonly BoxView _centerMark;
        private readonly BoxView _needle;

        public string PlayedTone { get => (string) GetValue(PlayedToneProperty); set => SetValue(PlayedToneProperty, value); }

        public double PlayedHz { get => (double) GetValue(PlayedHzProperty); set => SetValue(PlayedHzProperty, value); }

        public double Value { get => (double) GetValue(ValueProperty); set => SetValue(ValueProperty, value); }

        public double MinRange { get => (double) GetValue(MinRangeProperty); set => SetValue(MinRangeProperty, value); }

        public double MaxRange { get => (double) GetValue(MaxRangeProperty); set => SetValue(MaxRangeProperty, value); }

        public double MinValue { get => (double) GetValue(MinValueProperty); set => SetValue(MinValueProperty, value); }

        public double MaxValue { get => (double) GetValue(MaxValueProperty); set => SetValue(MaxValueProperty, value); }

        /// <summary>
        /// True while a tone is shown and its frequency lies within the in-tune tolerance of the
        /// reference pitch.
        /// </summary>
        public bool IsInTune { get; private set; }

        public Tuner()
        {
            _toneLabel = new Label { FontSize = 64, TextColor = Color.White, HorizontalTextAlignment = TextAlignment.Center };
            _hzLabel = new Label { TextColor = Color.White, HorizontalTextAlignment = TextAlignment.Center };
            _minValueLabel = new Label { TextColor = Color.White };
            _maxValueLabel = new Label { TextColor = Color.White, HorizontalOptions = LayoutOptions.EndAndExpand };
            // The centre mark is 2 wide and the needle 4; UpdateDisplay passes the same widths
            // again in its layout bounds.
            _centerMark = new BoxView { Color = Color.White, WidthRequest = 2, HeightRequest = ScaleHeight };
            // Hidden until a tone is shown, then recoloured on every update.
            _needle = new BoxView { Color = Color.Orange, WidthRequest = 4, HeightRequest = ScaleHeight, IsVisible = false };
            // The 20-unit side margins match the label row below, so the end labels sit under the
            // ends of the scale.
            _scale = new AbsoluteLayout { HeightRequest = ScaleHeight, Margin = new Thickness(20, 0) };
            _scale.Children.Add(_centerMark);
            _scale.Children.Add(_needle);
            // The scale's width is unknown until layout; this rerun places the marks once a width
            // exists and again after every resize.
            _scale.SizeChanged += (sender, args) => UpdateDisplay();

            var scaleLabels = new StackLayout { Orientation = StackOrientation.Horizontal, Margin = new Thickness(20, 0) };
            _valueLabel = new Label { TextColor = Color.White, VerticalOptions = LayoutOptions.Center };
            var lower = new Button { Text = "-", TextColor = Color.White, BackgroundColor = Color.Transparent };
            // One hertz per tap, never below MinValue; e.g. 430 stays 430, and a bound Value of
            // 455 becomes 454 on a single tap.
            lower.Clicked += (sender, args) => Value = Math.Max(MinValue, Value - 1);
            var higher = new Button { Text = "+", TextColor = Color.White, BackgroundColor = Color.Transparent };
            // One hertz up, capped at MaxValue; a bound Value of 455 becomes 450 on a single tap.
            higher.Clicked += (sender, args) => Value = Math.Min(MaxValue, Value + 1);
            scaleLabels.Children.Add(_minValueLabel);
            scaleLabels.Children.Add(new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.CenterAndExpand, Children = { lower, _valueLabel, higher } });
            scaleLabels.Children.Add(_maxValueLabel);

            var content = new StackLayout { VerticalOptions = LayoutOptions.Center, Spacing = 12 };
            content.Children.Add(_toneLabel);
            content.Children.Add(_hzLabel);
            content.Children.Add(_scale);
            content.Children.Add(scaleLabels);
            Content = content;
            // Sets the initial texts; the marks wait for the first SizeChanged, because the width
            // is not yet known.
            UpdateDisplay();
        }

        private static void OnDisplayChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((Tuner) bindable).UpdateDisplay();
        }

        private void UpdateDisplay()
        {
            // Returns while the child views are unassigned, so a property change that arrives
            // before the constructor has built them is skipped.
            if (_scale == null)
            {
                return;
            }

            // A tone needs both a name and a positive frequency; if either is missing, the needle
            // and the frequency text are hidden.
            var hasTone = !string.IsNullOrEmpty(PlayedTone) && PlayedHz > 0;
            _toneLabel.Text = PlayedTone;
            // One decimal, e.g. 440.27 shows as 440.3 Hz, with the decimal mark of the current
            // culture.
            _hzLabel.Text = hasTone ? $"{PlayedHz:0.0} Hz" : string.Empty;
            _minValueLabel.Text = $"{MinValue:0}";
            _maxValueLabel.Text = $"{MaxValue:0}";
            // Whole hertz, e.g. A = 440 Hz.
            _valueLabel.Text = $"A = {Value:0} Hz";

            var span = MaxRange - MinRange;
            var width = _scale.Width;
            // Skips positioning when the range is empty or inverted or the scale has no width yet,
            // which keeps PositionOf from dividing by zero; the marks then keep their previous
            // bounds.
            if (span > 0 && width > 0)
            {
                AbsoluteLayout.SetLayoutBounds(_centerMark, new Rectangle(PositionOf(Value, span, width), 0, 2, ScaleHeight));
                // Set even when no tone is shown; PlayedHz of 0 then clamps to MinRange, and the
                // needle is hidden anyway.
                AbsoluteLayout.SetLayoutBounds(_needle, new Rectangle(PositionOf(PlayedHz, span, width), 0, 4, ScaleHeight));
            }

            // Cents are 1200 times the base-2 log of the frequency ratio; Value > 0 keeps the
            // ratio finite, and hasTone keeps the log's argument positive. IsInTune raises no
            // change notification.
            IsInTune = hasTone && Value > 0 && Math.Abs(1200 * Math.Log(PlayedHz / Value, 2)) <= InTuneToleranceInCents;
            _needle.IsVisible = hasTone;
            // Green when in tune, orange otherwise; the colour is set again on every update.
            _needle.Color = IsInTune ? Color.LimeGreen : Color.Orange;
        }

        /// <summary>
        /// The x position of a frequency on the scale; frequencies outside the range stay at its ends.
        /// </summary>
        private double PositionOf(double hz, double span, double width)
        {
            // Clamps into the range, e.g. 460 Hz on the default 426 to 454 scale is treated as
            // 454.
            var clamped = Math.Max(MinRange, Math.Min(MaxRange, hz));
            // Linear map to the mark's left edge: with a width of 280, 440 Hz gives (440 - 426) /
            // 28 * 280 = 140, the middle of the scale.
            return (clamped - MinRange) / span * width;
        }
    }
}

/*
 * Builds a pill-shaped slider from plain views: a description label on the left and a track on the
 * right, where a draggable frame shows the current value as text. A pan gesture on the whole
 * control turns the frame's horizontal offset into a value between MinValue and MaxValue and
 * writes it to SliderValue. Every change to MinValue, MaxValue or SliderValue runs
 * ValuePropertyChanged, which places the frame and rewrites the label, so drags and external
 * bindings share one display path. The frame is placed only once all three values are present and
 * consistent, and that check is cached in _requiredPropertiesAreSet.
 */
using System;
using NLog;
using Welrito.Common;
using Welrito.Mobile.Resources;
using Xamarin.Forms;

namespace Welrito.Mobile.CustomControls.Slider
{
    public class CustomSlider : ContentView
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Chooses how SetSliderValueForLabel formats the value: as a rounded number or as minutes
        /// and seconds.
        /// </summary>
        public static readonly BindableProperty DisplayProperty = BindableProperty.Create(
            nameof(Display),
            typeof(SliderDisplay),
            typeof(CustomSlider),
            SliderDisplay.Number,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: DisplayPropertyChanged);

        public static readonly BindableProperty MinValueProperty = BindableProperty.Create(
            nameof(MinValue),
            typeof(double?),
            typeof(CustomSlider),
            propertyChanged: ValuePropertyChanged);

        public static readonly BindableProperty MaxValueProperty = BindableProperty.Create(
            nameof(MaxValue),
            typeof(double?),
            typeof(CustomSlider),
            propertyChanged: ValuePropertyChanged);

        /// <summary>
        /// TwoWay so that values produced by dragging flow back to the bound source; the shared
        /// change handler then moves the frame to match.
        /// </summary>
        public static readonly BindableProperty SliderValueProperty = BindableProperty.Create(
            nameof(SliderValue),
            typeof(double?),
            typeof(CustomSlider),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: ValuePropertyChanged);

        /// <summary>
        /// Key under which the lift animation is committed, so that pan Completed can abort it by
        /// the same name.
        /// </summary>
        private const string TranslationYAnimationName = "TranslationYAnimation";
        private readonly Frame _touchPoint;
        private readonly BoxView _sliderLine;
        private readonly AbsoluteLayout _absoluteSliderLayout;
        private readonly BoxView _labelDescriptionBackground;
        private readonly Label _valueLabel;
        private readonly StackLayout _valueWrapper;
        private readonly Label _unitLabel;

        /// <summary>
        /// Cached result of AreRequiredPropertiesSet; once true, the range checks are skipped until
        /// one of the value properties is set to null.
        /// </summary>
        private bool _requiredPropertiesAreSet;
        private readonly Label _descriptionLabel;

        /// <summary>
        /// Last sizes acted on by OnSizeAllocated, so a repeated allocation of the same size
        /// neither rebuilds the corners nor repositions the frame.
        /// </summary>
        private double _prevHeight;
        private double _prevWidth;
        /// <summary>
        /// TranslationX of the frame when a pan starts; pan deltas are measured from the start
        /// point, so they are added to this offset.
        /// </summary>
        private double _touchPointXOffsetStart;

        /// <summary>
        /// Backing fields for the appearance properties; Color.Default, null or empty makes the
        /// matching getter return its fallback.
        /// </summary>
        private Color _textDarkColor;
        private Color _textLightColor;
        private Color _touchPointBackgroundColor;
        private Color _sliderBackgroundColor;
        private double? _labelFontSize;
        private double? _unitFontSize;
        private string _labelText;
        private string _unitLabelText;

        public SliderDisplay Display
        {
            get => (SliderDisplay) GetValue(DisplayProperty);
            set => SetValue(DisplayProperty, value);
        }

        public double? MinValue
        {
            get => (double?) GetValue(MinValueProperty);
            set => SetValue(MinValueProperty, value);
        }

        public double? MaxValue
        {
            get => (double?) GetValue(MaxValueProperty);
            set => SetValue(MaxValueProperty, value);
        }

        public double? SliderValue
        {
            get => (double?) GetValue(SliderValueProperty);
            set => SetValue(SliderValueProperty, value);
        }

        /// <summary>
        /// Falls back to a theme colour while unset. The setter also recolours the description
        /// label, and a pan start uses this colour for the lifted value text.
        /// </summary>
        public Color TextDarkColor
        {
            get => _textDarkColor != Color.Default ? _textDarkColor : ColorLoader.ColorMartinique.FormsColor;
            set => _descriptionLabel.TextColor = _textDarkColor = value;
        }

        /// <summary>
        /// Colour of the value and unit text while it rests on the frame; it is restored when a pan
        /// completes.
        /// </summary>
        public Color TextLightColor
        {
            get => _textLightColor != Color.Default ? _textLightColor : Color.White;
            set => _valueLabel.TextColor = _unitLabel.TextColor = _textLightColor = value;
        }

        public Color TouchPointBackgroundColor
        {
            get => _touchPointBackgroundColor != Color.Default
                ? _touchPointBackgroundColor
                : ColorLoader.ColorPurple.FormsColor;
            set => _touchPoint.BackgroundColor = _touchPointBackgroundColor = value;
        }

        /// <summary>
        /// Paints both the track and the description background so the two halves read as one
        /// continuous pill.
        /// </summary>
        public Color SliderBackgroundColor
        {
            get => _sliderBackgroundColor != Color.Default ? _sliderBackgroundColor : ColorLoader.ColorWhisper.FormsColor;
            set => _labelDescriptionBackground.BackgroundColor =
                _sliderLine.BackgroundColor = _sliderBackgroundColor = value;
        }

        public double LabelFontSize
        {
            get => _labelFontSize ?? 14;
            set => _labelFontSize = _valueLabel.FontSize = _descriptionLabel.FontSize = value;
        }

        public double UnitFontSize
        {
            get => _unitFontSize ?? 10;
            set => _unitFontSize = _unitLabel.FontSize = value;
        }

        public string LabelText
        {
            get => !string.IsNullOrEmpty(_labelText) ? _labelText : "Label";
            set => _descriptionLabel.Text = _labelText = value;
        }

        public string UnitLabelText
        {
            get => !string.IsNullOrEmpty(_unitLabelText) ? _unitLabelText : "UnitLabel";
            set => _unitLabel.Text = _unitLabelText = value;
        }

        /// <summary>
        /// Child views are created from the property getters, so until a setter runs they carry the
        /// fallback colours, sizes and texts. Setters called after construction write straight into
        /// these children.
        /// </summary>
        public CustomSlider()
        {
            HorizontalOptions = LayoutOptions.Fill;
            VerticalOptions = LayoutOptions.Start;

            _valueLabel = new Label
            {
                TextColor = TextLightColor,
                VerticalOptions = LayoutOptions.End,
                FontSize = LabelFontSize
            };

            _unitLabel = new Label
            {
                FontSize = UnitFontSize,
                Text = UnitLabelText,
                VerticalOptions = LayoutOptions.End,
                TextColor = TextLightColor
            };

            _valueWrapper = new StackLayout
            {
                Children = {_valueLabel, _unitLabel},
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 0,
                Margin = new Thickness(10, 0, 10, 0)
            };

            _touchPoint = new Frame
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Fill,
                HasShadow = false,
                Padding = 0,
                BackgroundColor = TouchPointBackgroundColor,
                Content = _valueWrapper,
                IsClippedToBounds = false,
                WidthRequest = 80
            };

            // The recognizer is attached to the whole control, so a pan that starts over the
            // description area also moves the frame.
            var panGestureRecognizer = new PanGestureRecognizer();
            panGestureRecognizer.PanUpdated += PanGestureRecognizer_OnPanUpdated;
            GestureRecognizers.Add(panGestureRecognizer);

            _sliderLine = new BoxView
            {
                BackgroundColor = SliderBackgroundColor,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Fill,
            };

            // Both children use proportional bounds covering the track column; after layout, the
            // frame moves only through TranslationX.
            AbsoluteLayout.SetLayoutBounds(_sliderLine, new Rectangle(0, 0.5, 1, 1));
            AbsoluteLayout.SetLayoutBounds(_touchPoint, new Rectangle(0, 0, 1, 1));

            AbsoluteLayout.SetLayoutFlags(_sliderLine, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(_touchPoint, AbsoluteLayoutFlags.All);

            _absoluteSliderLayout = new AbsoluteLayout();
            _absoluteSliderLayout.Children.Add(_sliderLine);
            _absoluteSliderLayout.Children.Add(_touchPoint);

            _labelDescriptionBackground = new BoxView
            {
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = SliderBackgroundColor,
            };

            _descriptionLabel = new Label
            {
                Margin = new Thickness(10, 0, 10, 0),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = TextDarkColor,
                FontSize = LabelFontSize,
                Text = LabelText,
            };

            // Column 0 sizes to the description label, with its background layered in the same
            // cell; column 1 takes the remaining width for the track.
            var grid = new Grid()
            {
                ColumnSpacing = 0,
            };
            grid.ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = GridLength.Auto
            });
            grid.ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = GridLength.Star
            });

            grid.Children.Add(_labelDescriptionBackground, 0, 0);
            grid.Children.Add(_descriptionLabel, 0, 0);
            grid.Children.Add(_absoluteSliderLayout, 1, 0);

            Content = grid;
        }

        /// <summary>
        /// Does nothing while SliderValue is null. Number shows Math.Round of the value, which
        /// rounds halves to even, so 2.5 shows 2. Time treats the value as seconds: 125.4 rounds to
        /// 125, Floor(125/60) gives 2 and 125 % 60 gives 5, so the label reads "02:05".
        /// </summary>
        private void SetSliderValueForLabel()
        {
            if (SliderValue == null)
            {
                return;
            }
            switch (Display)
            {
                case SliderDisplay.Number:
                    _valueLabel.Text = $"{Math.Round(SliderValue.Value)}";
                    break;
                case SliderDisplay.Time:
                    var wholeSeconds = Math.Round(SliderValue.Value);
                    var whole = Math.Floor(wholeSeconds / 60).ToString("00");
                    var tenth = (wholeSeconds % 60).ToString("00"); 
                    _valueLabel.Text = whole + ":" + tenth;
                    break;
                default:
                    // Reached only for an enum value other than the two handled members.
                    throw new ArgumentException($"Not existing {nameof(Display)} in {nameof(CustomSlider)}");
            }
        }

        private void PanGestureRecognizer_OnPanUpdated(object sender, PanUpdatedEventArgs e)
        {
            switch (e.StatusType)
            {
                case GestureStatus.Started:
                    // The lift distance is the wrapper's height plus 20, negated so the value
                    // rises above the frame; a wrapper 30 high moves to -50.
                    var translateDistance = (_valueWrapper.Height + 20) * -1;
                    _touchPointXOffsetStart = _touchPoint.TranslationX;

                    // Animates TranslationY from 0 to that distance over 250 ms in 16 ms steps
                    // with a spring-out ease; Completed aborts it by name.
                    new Animation(v =>
                    {
                        _valueWrapper.TranslationY = v;
                    }, 0, translateDistance, Easing.SpringOut).Commit(this, TranslationYAnimationName, 16, 250);
                    _valueWrapper.Scale = 1.5;
                    // Once lifted, the text sits outside the coloured frame, so it switches to the
                    // dark colour.
                    _unitLabel.TextColor = _valueLabel.TextColor = TextDarkColor;
                    break;
                case GestureStatus.Running:
                    // TotalX is measured from the pan start, so the start offset is added. The
                    // result is then clamped to the range from 0 to the track width minus the
                    // frame width.
                    var sliderValueCalculated = _touchPointXOffsetStart + e.TotalX;
                    if (sliderValueCalculated < 0)
                    {
                        sliderValueCalculated = 0;
                    }

                    if (sliderValueCalculated > _absoluteSliderLayout.Width - _touchPoint.Width)
                    {
                        sliderValueCalculated = _absoluteSliderLayout.Width - _touchPoint.Width;
                    }

                    var maximumSpaceTouchPointCanMove = _absoluteSliderLayout.Width - _touchPoint.Width;

                    // A track no wider than the frame leaves no travel to divide by, so the value
                    // is left unchanged and the event is logged.
                    if (maximumSpaceTouchPointCanMove <= 0)
                    {
                        Logger.Fatal(new CustomSliderHasTooLittleSpaceToMoveException("Custom Slider has too little space to be moved"), "Custom Slider has too little space to be moved");
                        break;
                    }

                    // Example: a track of 300 with a frame of 80 gives 220 of travel. A start
                    // offset of 50 plus a TotalX of 60 gives 110, which is 0.5 of the travel; with
                    // MinValue 0 and MaxValue 10 the new value is 5.
                    var sliderValueInSpaceAvailablePercentage = sliderValueCalculated / maximumSpaceTouchPointCanMove;
                    double? sliderRangeValueStep;

                    // If either bound is null, the nullable arithmetic yields null, SliderValue
                    // becomes null and ValuePropertyChanged clears the cached validity.
                    if (MaxValue != null && MinValue != null)
                    {
                        sliderRangeValueStep = MaxValue - MinValue;
                    }
                    else
                    {
                        sliderRangeValueStep = null;
                    }
                    
                    var sliderRangeValuePositionCalculated = sliderRangeValueStep * sliderValueInSpaceAvailablePercentage;


                    var recalculatedSliderValue = MinValue + sliderRangeValuePositionCalculated;
                    // Setting SliderValue runs ValuePropertyChanged, which positions the frame
                    // from the new value rather than directly from the finger, and rewrites the
                    // label.
                    SliderValue = recalculatedSliderValue;
                    break;
                case GestureStatus.Completed:
                    // Ends the lift: stops any animation still running, then restores the scale,
                    // the vertical offset and the light text colour.
                    this.AbortAnimation(TranslationYAnimationName);
                    _valueWrapper.Scale = 1;
                    _valueWrapper.TranslationY = 0;
                    _unitLabel.TextColor = _valueLabel.TextColor = TextLightColor;
                    break;
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Changes under 0.1 and non-positive sizes are ignored.
            var heightHasChanged = height > 0 && Math.Abs(height - _prevHeight) > 0.1;
            var widthHasChanged = width > 0 && Math.Abs(width - _prevWidth) > 0.1;
            if (heightHasChanged)
            {
                _prevHeight = height;
                // A radius of half the height gives round ends: the track rounds its right corners
                // and the description background its left ones, so together they form one pill. A
                // height of 40 gives a radius of 20.
                var roundedRadius = (float) (height / 2);
                _sliderLine.CornerRadius = new CornerRadius(0, roundedRadius, 0, roundedRadius);
                _touchPoint.CornerRadius = roundedRadius;
                _labelDescriptionBackground.CornerRadius = new CornerRadius(roundedRadius, 0, roundedRadius, 0);
                _sliderLine.HeightRequest = _touchPoint.HeightRequest = height;
            }

            if (widthHasChanged)
            {
                _prevWidth = width;
                // The frame's position depends on the track width, so it is recomputed whenever
                // the width changes.
                SetTranslationForSliderValue();
            }
        }

        /// <summary>
        /// Maps the value back to a pixel offset: (value − min) / (max − min) × (track width −
        /// frame width). A value of 5 in 0..10 on a track of 300 with a frame of 80 gives 0.5 × 220
        /// = 110. Returns without moving anything while the required checks fail.
        /// </summary>
        private void SetTranslationForSliderValue()
        {
            if (!AreRequiredPropertiesSet())
            {
                return;
            }
            double? translation = ((SliderValue - MinValue) / (MaxValue - MinValue)) * (_sliderLine.Width - _touchPoint.Width);
            _touchPoint.TranslationX = translation.Value;
            SetSliderValueForLabel();
        }

        /// <summary>
        /// Requires all three values to be non-null, MinValue ≤ SliderValue ≤ MaxValue and MaxValue
        /// &gt; MinValue; each failure is logged and returns false. A true result is cached, so
        /// later non-null values are not checked again.
        /// </summary>
        private bool AreRequiredPropertiesSet()
        {
            if (_requiredPropertiesAreSet)
            {
                return true;
            }
            if (SliderValue == null || MaxValue == null || MinValue == null)
            {
                return false;
            }
            if (SliderValue > MaxValue)
            {
                Logger.Error(new SliderValueException($"{nameof(SliderValue)} is greater than {nameof(MaxValue)}"),
                    $"{nameof(SliderValue)} is greater than {nameof(MaxValue)}");
                return false;
            }

            if (SliderValue < MinValue)
            {
                Logger.Error(new SliderValueException($"{nameof(SliderValue)} is smaller than {nameof(MinValue)}"),
                    $"{nameof(SliderValue)} is smaller than {nameof(MinValue)}");
                return false;
            }

            if (MaxValue <= MinValue)
            {
                Logger.Error(new SliderValueException($"{nameof(MaxValue)} is smaller or equal than {nameof(MinValue)}"),
                    $"{nameof(MaxValue)} is smaller or equal than {nameof(MinValue)}");
                return false;
            }

            _requiredPropertiesAreSet = true;
            return true;
        }

        /// <summary>
        /// Shared by MinValue, MaxValue and SliderValue. A null assignment clears the cached
        /// validity so the next complete set is checked again; any other value triggers a
        /// reposition and a label update.
        /// </summary>
        private static void ValuePropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (!(bindable is CustomSlider slider))
            {
                return;
            }

            if (newvalue == null)
            {
                slider._requiredPropertiesAreSet = false;
                return;
            }

            slider.SetTranslationForSliderValue();
        }

        private static void DisplayPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is CustomSlider slider))
            {
                return;
            }

            slider.Display = (SliderDisplay)newValue;
        }
    }

    /// <summary>
    /// Passed to the logger when the value properties fail validation; it is not thrown.
    /// </summary>
    class SliderValueException : MessageOnlyException
    {
        public SliderValueException(string errorMessage) : base(errorMessage)
        {
        }
    }

    /// <summary>
    /// Logged when a pan runs on a track too narrow for the frame; it is not thrown.
    /// </summary>
    class CustomSliderHasTooLittleSpaceToMoveException : MessageOnlyException
    {
        public CustomSliderHasTooLittleSpaceToMoveException(string errorMessage) : base(errorMessage)
        {
        }
    }
}

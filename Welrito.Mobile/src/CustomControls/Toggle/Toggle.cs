/*
 * Implements a two-option switch: a Frame holding an AbsoluteLayout in which a colored BoxView
 * highlight sits behind a horizontal row of two labels. A tap swaps which label is active and
 * animates the highlight's offset and width and both text colors toward the new label. When the
 * animation finishes, IsLeftActive is written, which runs IsLeftActivePropertyChanged and snaps
 * everything to its final state. Setting IsLeftActive from outside, or through its two-way
 * binding, takes the same snap path without animation. After construction, _activeLabel and
 * _inActiveLabel hold one label each, and every visual step reads them.
 */
using System;
using Xamarin.Forms;
using Welrito.Mobile.Effects;
using Welrito.Mobile.Helper;

namespace Welrito.Mobile.CustomControls.Toggle
{
	public class Toggle : Frame
	{
		/// <summary>
		/// Two-way, so the side chosen by a tap flows back to the bound source.
		/// </summary>
		public readonly static BindableProperty IsLeftActiveProperty = BindableProperty.Create("IsLeftActive", typeof(bool), typeof(Toggle), false, BindingMode.TwoWay, propertyChanged: IsLeftActivePropertyChanged);
		private readonly Label _leftLabel;
		private readonly Label _rightLabel;
		/// <summary>
		/// Decides which label gets ActiveTextColor and under which label the highlight is placed.
		/// </summary>
		private Label _activeLabel;
		private Label _inActiveLabel;
		private readonly BoxView _activeBackground;
		/// <summary>
		/// Last height used to shape the corners, so OnSizeAllocated reshapes only on a real height
		/// change.
		/// </summary>
		private double _prevHeight;
		private double _fontSize;
		private Thickness _labelMargin;
		private Color _activeColor;
		private Color _activeTextColor;
		private Color _textColor;
		private string _leftText;
		private string _rightText;

		/// <summary>
		/// The appearance properties are plain CLR properties, not bindable. Each setter stores the
		/// value and pushes it straight to the labels or the highlight.
		/// </summary>
		public double FontSize
		{
			get => _fontSize;
			set {
				_fontSize = value;
				_leftLabel.FontSize = _rightLabel.FontSize = _fontSize;
			}
		}

		public Thickness LabelMargin
		{
			get => _labelMargin;
			set {
				_labelMargin = value;
				_leftLabel.Margin = _rightLabel.Margin = _labelMargin;
			}
		}

		public Color ActiveColor
		{
			get => _activeColor;
			set {
				_activeColor = value;
				_activeBackground.BackgroundColor = _activeColor;
			}
		}

		/// <summary>
		/// Only the label active at the time of setting is recolored here, and later switches read
		/// ActiveTextColor again. TextColor works the same way for the inactive label.
		/// </summary>
		public Color ActiveTextColor
		{
			get => _activeTextColor;
			set {
				_activeTextColor = value;
				_activeLabel.TextColor = _activeTextColor;
			}
		}

		public Color TextColor
		{
			get => _textColor;
			set {
				_textColor = value;
				_inActiveLabel.TextColor = _textColor;
			}
		}

		public string LeftText
		{
			get => _leftText;
			set {
				_leftText = value;
				_leftLabel.Text = _leftText;
			}
		}

		public string RightText
		{
			get => _rightText;
			set {
				_rightText = value;
				_rightLabel.Text = _rightText;
			}
		}

		public bool IsLeftActive
		{
			get => (bool)GetValue(IsLeftActiveProperty);
			set => SetValue(IsLeftActiveProperty, value);
		}

		public Toggle()
		{
			// Defaults are stored before the labels are created, so CreateLabel picks up the
			// default margin and text color.
			InitProperties();
			_leftLabel = CreateLabel();
			_rightLabel = CreateLabel();

			InitActiveLabel();
			var layoutStack = new StackLayout
			{
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				Orientation = StackOrientation.Horizontal,
				Spacing = 0,
			};
			layoutStack.Children.Add(_leftLabel);
			layoutStack.Children.Add(_rightLabel);
			// Starts at zero size: its width comes from the label size handlers and its height
			// from OnSizeAllocated. Until ActiveColor is set it stays green, since InitProperties
			// only stores gray in the field.
			_activeBackground = new BoxView
			{
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Start,
				HeightRequest = 0,
				WidthRequest = 0,
				BackgroundColor = Color.Green
			};
			// These handlers keep the highlight aligned whenever a label's width changes, such as
			// after new text or a new font size.
			_rightLabel.SizeChanged += RightLabelOnSizeChanged;
			_leftLabel.SizeChanged += LeftLabelOnSizeChanged;
			AbsoluteLayout.SetLayoutBounds(layoutStack, new Rectangle(0, 0, 1, 1));
			AbsoluteLayout.SetLayoutFlags(layoutStack, AbsoluteLayoutFlags.All);
			// The highlight's width follows its WidthRequest and its height follows the overlay.
			// It moves sideways only through TranslationX.
			AbsoluteLayout.SetLayoutBounds(_activeBackground, new Rectangle(0, 0, AbsoluteLayout.AutoSize, 1));
			AbsoluteLayout.SetLayoutFlags(_activeBackground, AbsoluteLayoutFlags.PositionProportional);
			AbsoluteLayout.SetLayoutFlags(_activeBackground, AbsoluteLayoutFlags.HeightProportional);

			var overlayStack = new AbsoluteLayout();
			// Added before the labels so it is drawn behind them.
			overlayStack.Children.Add(_activeBackground);
			overlayStack.Children.Add(layoutStack);

			var gestureRecognizer = new CustomGestureRecognizer
			{
				Command = new Command(() =>
				{
					// The swap comes first so VisualizeActiveElement computes its targets for the
					// newly active label.
					ToggleActiveLabel();
					VisualizeActiveElement(true);
				})
			};
			GestureRecognizers.Add(gestureRecognizer);

			HasShadow = false;
			Padding = 0;
			Margin = 0;
			BackgroundColor = Color.LightGray;

			VerticalOptions = LayoutOptions.Start;
			HorizontalOptions = LayoutOptions.Start;
			Content = overlayStack;
		}

		protected override void OnSizeAllocated(double width, double height)
		{
			base.OnSizeAllocated(width, height);
			// The 0.1 tolerance ignores tiny height changes. A height of 30 gives a corner radius
			// of 15 on both the frame and the 30-high highlight.
			if (height > 0 && (Math.Abs(height - _prevHeight) > 0.1))
			{
				_prevHeight = height;

				var cornerRadiuos = (float)(height / 2);
				CornerRadius = cornerRadiuos;
				_activeBackground.HeightRequest = height;
				_activeBackground.CornerRadius = new CornerRadius(cornerRadiuos);
			}
		}

		private void InitActiveLabel()
		{
			_activeLabel = _rightLabel;
			_inActiveLabel = _leftLabel;
			// The property default is already false, so this assignment raises no change and does
			// not run IsLeftActivePropertyChanged before the highlight exists.
			IsLeftActive = false;
		}

		private void ToggleActiveLabel()
		{
			var temp = _activeLabel;
			_activeLabel = _inActiveLabel;
			_inActiveLabel = temp;
		}

		private void VisualizeActiveElement(bool animated)
		{
			double activeBackgroundTargetTranslationX;
			double activeBackgroundTargetWidth;

			// With the right label active, a left label 40 wide with margins of 5 and 5 gives a
			// highlight offset of 50, and the highlight takes the right label's width plus
			// margins. With the left label active, the highlight returns to 0 with the left
			// label's full width.
			if (_activeLabel == _rightLabel)
			{
				activeBackgroundTargetTranslationX = GetTotalViewWidth(_leftLabel);
				activeBackgroundTargetWidth = GetTotalViewWidth(_rightLabel);
			}
			else
			{
				activeBackgroundTargetTranslationX = 0;
				activeBackgroundTargetWidth = GetTotalViewWidth(_leftLabel);
			}

			if (animated)
			{
				AnimateActiveLabel(activeBackgroundTargetTranslationX, activeBackgroundTargetWidth, (d, canceled) =>
				{
					// A canceled run does not write IsLeftActive.
					if (canceled) return;

					NotifyActiveChanged();
				});
			}
			else
			{
				_activeLabel.TextColor = ActiveTextColor;
				_inActiveLabel.TextColor = TextColor;
				_activeBackground.TranslationX = activeBackgroundTargetTranslationX;
				_activeBackground.WidthRequest = activeBackgroundTargetWidth;

				NotifyActiveChanged();
			}
		}

		void AnimateActiveLabel(double activeBackgroundTargetTranslationX, double activeBackgroundTargetWidth, Action<double, bool> finished)
		{
			const uint duration = 250;
			var easing = Easing.CubicOut;
			// The newly active label fades from TextColor to ActiveTextColor while the other fades
			// back. All four animations span the whole 250 ms timeline.
			var animationColorTo = new Animation((v) => _activeLabel.TextColor = ColorHelper.InterpolateTo(TextColor, ActiveTextColor, v), 0, 1, easing);
			var animationColorFrom = new Animation((v) => _inActiveLabel.TextColor = ColorHelper.InterpolateTo(ActiveTextColor, TextColor, v), 0, 1, easing);
			var activeBackgroundTranslationX = new Animation((v) => _activeBackground.TranslationX = v, _activeBackground.TranslationX, activeBackgroundTargetTranslationX);
			var activeBackgroundWidthAnimation = new Animation((v) => _activeBackground.WidthRequest = v, _activeBackground.WidthRequest, activeBackgroundTargetWidth, easing);

			var menu = new Animation();
			menu.Add(0, 1, animationColorTo);
			menu.Add(0, 1, animationColorFrom);
			menu.Add(0, 1, activeBackgroundTranslationX);
			menu.Add(0, 1, activeBackgroundWidthAnimation);

			menu.Commit(this, "ActiveAnimation", 16, duration, easing, finished);
		}

		private void NotifyActiveChanged()
		{
			// A completed tap changes the value, so IsLeftActivePropertyChanged runs and snaps to
			// final values. When called from that callback, the value is already set, so no
			// further callback runs.
			IsLeftActive = _activeLabel == _leftLabel;
		}

		private Label CreateLabel()
		{
			var label = new Label
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				LineBreakMode = LineBreakMode.NoWrap,
				Margin = LabelMargin,
				TextColor = TextColor
			};
			return label;
		}

		private void InitProperties()
		{
			_activeColor = Color.Gray;
			_labelMargin = 5;
			_fontSize = 12;
			_textColor = Color.Black;
			_activeTextColor = Color.White;
		}

		private void LeftLabelOnSizeChanged(object sender, EventArgs e)
		{
			if (!CheckIfActiveLabelSet()) return;

			// A change in the left label's width moves the highlight only while the right label is
			// active.
			if (_rightLabel == _activeLabel)
				_activeBackground.TranslationX = GetTotalViewWidth(_leftLabel);
		}

		private void RightLabelOnSizeChanged(object sender, EventArgs eventArgs)
		{
			if (!CheckIfActiveLabelSet()) return;

			// Resets the highlight width to the full width of whichever label is active.
			var activeLabel = _rightLabel == _activeLabel ? _rightLabel : _leftLabel;
			_activeBackground.WidthRequest = GetTotalViewWidth(activeLabel);
		}

		bool CheckIfActiveLabelSet()
		{
			// True only when both labels exist and the active label is one of them.
			return _rightLabel != null && _leftLabel != null && (_leftLabel == _activeLabel || _rightLabel == _activeLabel);
		}

		double GetTotalViewWidth(View view)
		{
			// Adds the horizontal margins, so the highlight also covers the label's margins.
			return view.Width + view.Margin.Left + view.Margin.Right;
		}

		static void IsLeftActivePropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (!(bindable is Toggle toggle)) return;
			if (!(newValue is bool isLeftActive)) return;

			// Maps the bool to the two labels, then snaps without animation.
			if (isLeftActive)
			{
				toggle._activeLabel = toggle._leftLabel;
				toggle._inActiveLabel = toggle._rightLabel;
			}
			else
			{
				toggle._activeLabel = toggle._rightLabel;
				toggle._inActiveLabel = toggle._leftLabel;
			}
			toggle.VisualizeActiveElement(false);
		}
	}
}

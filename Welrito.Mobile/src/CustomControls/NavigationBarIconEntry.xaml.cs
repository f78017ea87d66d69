/*
 * Shows a tappable SVG icon whose tap runs a bound ICommand. Command and CommandParameter are
 * forwarded into a gesture recognizer attached to the view in the constructor. Setting
 * SvgIconSource replaces the content with a new 25-unit SvgCachedImage. The two replace colours
 * become a string map that swaps one hex colour for another in the SVG. SetReplaceStringMap runs
 * both when the icon is created and when either colour changes, so the colours take effect in
 * whichever order the properties are set.
 */
using System.Collections.Generic;
using FFImageLoading.Svg.Forms;
using Welrito.Mobile.Effects;
using Welrito.Mobile.Helper;
using System.Windows.Input;
using Welrito.Mobile.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.CustomControls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NavigationBarIconEntry : ContentView
	{
		#region BindableProperties

		public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(
			nameof(CommandParameter),
			typeof(object),
			typeof(NavigationBarIconEntry),
			null,
			BindingMode.OneWay,
			propertyChanged: CommandParameterPropertyChanged);

		public static readonly BindableProperty CommandProperty = BindableProperty.Create(
			nameof(Command),
			typeof(ICommand),
			typeof(NavigationBarIconEntry),
			null,
			BindingMode.OneWay,
			propertyChanged: CommandPropertyChanged);

		/// <summary>
		/// Each new value builds a fresh image instead of updating the old one, so the replace map
		/// has to be applied again, which the change callback does.
		/// </summary>
		public static readonly BindableProperty SvgIconSourceProperty = BindableProperty.Create(
			nameof(SvgIconSource),
			typeof(ImageSource),
			typeof(NavigationBarIconEntry),
			default(string),
			BindingMode.OneTime,
			propertyChanged: SvgIconSourcePropertyChanged);

		public static readonly BindableProperty ReplaceFromColorProperty = BindableProperty.Create(
			nameof(ReplaceFromColor),
			typeof(Xamarin.Forms.Color),
			typeof(NavigationBarIconEntry),
			Xamarin.Forms.Color.Default,
			BindingMode.OneTime,
			propertyChanged: ReplaceColorChanged);

		public static readonly BindableProperty ReplaceToColorProperty = BindableProperty.Create(
			nameof(ReplaceToColor),
			typeof(Xamarin.Forms.Color),
			typeof(NavigationBarIconEntry),
			Xamarin.Forms.Color.Default,
			BindingMode.OneTime,
			propertyChanged: ReplaceColorChanged);

		#endregion

		/// <summary>
		/// Owned by this view and added to its GestureRecognizers in the constructor; the Command
		/// and CommandParameter callbacks write into it.
		/// </summary>
		private readonly CustomGestureRecognizer _tapGestureRecognizer = new CustomGestureRecognizer();
		private SvgCachedImage _currentIcon;

		private static void CommandParameterPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
		{
			// A null parameter is ignored, so the recognizer keeps the previous parameter rather
			// than clearing it.
			if (!(bindable is NavigationBarIconEntry navigationBarIconEntry) || newvalue == null) return;
			navigationBarIconEntry._tapGestureRecognizer.CommandParameter = newvalue;
		}

		public object CommandParameter
		{
			get => GetValue(CommandParameterProperty);
			set => SetValue(CommandParameterProperty, value);
		}

		private static void CommandPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
		{
			// A null or non-ICommand value is likewise ignored and leaves the previous command on
			// the recognizer.
			if (!(bindable is NavigationBarIconEntry navigationBarIconEntry) ||
			    !(newvalue is ICommand command)) return;
			navigationBarIconEntry._tapGestureRecognizer.Command = command;
		}

		public ICommand Command
		{
			get => (ICommand) GetValue(CommandProperty);
			set => SetValue(CommandProperty, value);
		}

		private static void SvgIconSourcePropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
		{
			if (!(newvalue is ImageSource source) || !(bindable is NavigationBarIconEntry self)) return;
			self._currentIcon = new SvgCachedImage
			{
				Source = source,
				HeightRequest = 25,
				WidthRequest = 25,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				Margin = 10
			};
			// The new image starts without a replace map, so the current colours are applied to it
			// here.
			self.SetReplaceStringMap();
			self.Content = self._currentIcon;
		}

		public ImageSource SvgIconSource
		{
			get => (ImageSource) GetValue(SvgIconSourceProperty);
			set => SetValue(SvgIconSourceProperty, value);
		}

		private static void ReplaceColorChanged(BindableObject bindable, object oldvalue, object newvalue)
		{
			if (!(newvalue is Xamarin.Forms.Color) || !(bindable is NavigationBarIconEntry self)) return;
			self.SetReplaceStringMap();
		}

		public Xamarin.Forms.Color ReplaceFromColor
		{
			get => (Xamarin.Forms.Color) GetValue(ReplaceFromColorProperty);
			set => SetValue(ReplaceFromColorProperty, value);
		}

		public Xamarin.Forms.Color ReplaceToColor
		{
			get => (Xamarin.Forms.Color) GetValue(ReplaceToColorProperty);
			set => SetValue(ReplaceToColorProperty, value);
		}

		public NavigationBarIconEntry()
		{
			InitializeComponent();
			GestureRecognizers.Add(_tapGestureRecognizer);
		}

		private void SetReplaceStringMap()
		{
			// Does nothing until an icon exists and both colours differ from Color.Default, which
			// marks an unset colour; icon creation calls this again later.
			if (_currentIcon == null || ReplaceToColor == Xamarin.Forms.Color.Default ||
			    ReplaceFromColor == Xamarin.Forms.Color.Default) return;
			// Maps the from-colour's hex string to the to-colour's. The key falls back to an empty
			// string because a Dictionary key cannot be null.
			_currentIcon.ReplaceStringMap =
				new Dictionary<string, string>
				    {{ColorHelper.ToHexWithoutAlpha(ReplaceFromColor) ?? "", ColorHelper.ToHexWithoutAlpha(ReplaceToColor)}};
		}
	}
}

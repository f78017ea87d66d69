/*
 * Shows a carousel of instrument groups next to two grid columns, and saves the instrument the
 * user selects. On each size allocation it picks starting column widths from the page's aspect
 * ratio and sets them through SmallWidth and LargeWidth. Subscriptions made in the constructor
 * copy those values onto SmallColumn and BigColumn. During carousel transforms the two columns are
 * then scaled in opposite directions.
 */
using System;
using System.Ext;
using System.Linq;
using Welrito.Mobile.Events;
using Welrito.Mobile.Model;
using Welrito.Mobile.Services;
using Welrito.Mobile.Utils;
using Welrito.Mobile.Utils.Xaml;
using Welrito.Mobile.Views.Base;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.UI.Views.Options;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views
{
	/// <summary>
	/// Interaction logic for InstrumentSelectionPage.xaml
	/// </summary>
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class InstrumentSelectionPage : PrismPageBase
	{
		#region private properties if not declared in xaml.cs
		private GridLength smallWidth = new GridLength(1, GridUnitType.Star);
		private GridLength largeWidth = new GridLength(5, GridUnitType.Star);
		private GridLength SmallWidth { get => smallWidth; set { smallWidth = value; OnPropertyChanged(); } }
		private GridLength LargeWidth { get => largeWidth; set { largeWidth = value; OnPropertyChanged(); } }
		#endregion

		private readonly INavigationService navigationService;

		private readonly IDialogService dialogService;

		private readonly ISaveInstrumentsSettingsService saveInstrumentsSettingsService;

		#region ctor
		public InstrumentSelectionPage(
			INavigationService navigationService,
			IDialogService dialogService,
			ISaveInstrumentsSettingsService saveInstrumentsSettingsService)
			: base(dialogService)
		{
			this.navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
			this.dialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
			this.saveInstrumentsSettingsService = saveInstrumentsSettingsService ?? throw new ArgumentNullException(nameof(saveInstrumentsSettingsService));

			InitializeComponent();

			carousel.TransformItem += TransformItem;
			carousel.Carousel.ItemSelected += ItemSelected;

			// These subscriptions are made after InitializeComponent, because the named columns
			// exist only once it has run.
			this.WhenPropertyChanged(p => p.SmallWidth)
				.Subscribe(p =>
					SmallColumn.Width = SmallWidth);
			this.WhenPropertyChanged(p => p.LargeWidth)
				.Subscribe(p =>
					BigColumn.Width = LargeWidth);
		}
		#endregion

		#region overrides
		protected override void OnSizeAllocated(double width, double height)
		{
			// When width/height divided by √2 is at most 1, the widths are absolute: 400×800 gives
			// about 282.8 and 200. Wider pages get star widths of 1 and 5; for example, 1600×800
			// gives 1.414, which is above 1.
			var start = (width / height) / Math.Sqrt(2) <= 1
				? new GridLength(width / Math.Sqrt(2), GridUnitType.Absolute)
				: new GridLength(1, GridUnitType.Star);
			var end = (width / height) / Math.Sqrt(2) <= 1
				? new GridLength(width / 2, GridUnitType.Absolute)
				: new GridLength(5, GridUnitType.Star);
			// The cap of 100 applies only to star units, since Math.Min with Double.MaxValue
			// leaves absolute widths unchanged.
			SmallWidth = new GridLength(Math.Min(start.Value, start.GridUnitType == GridUnitType.Star ? 100 : Double.MaxValue), start.GridUnitType);
			LargeWidth = new GridLength(Math.Min(end.Value, end.GridUnitType == GridUnitType.Star ? 100 : Double.MaxValue), end.GridUnitType);

			calculateXaml(width, height);
			
			base.OnSizeAllocated(width, height);
		}
		#endregion

		#region private methods if not declared in xaml.cs
		private void ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			// Instruments are matched by ImageIdentifier. If nothing is selected or nothing
			// matches, the result is null, and that null is still passed to Save.
			AppContextView.Instance.SelectedInstrumentView = AppContextView.Instance.AllInstrumentsView?.FirstOrDefault(f =>
				f.ImageIdentifier == ((InstrumentGroupModel)((CarouselView)sender).SelectedItem)?.ImageIdentifier);
			
			// Save instrument selection to preferences settings
			saveInstrumentsSettingsService.Save(AppContextView.Instance.SelectedInstrumentView);
		}

		private void TransformItem((double, bool) e)
		{
			var smallX = SmallColumn.Width.Value;
			var largeX = BigColumn.Width.Value;

			// When Item2 is false the factor is inverted, so 2 becomes 0.5.
			var d = !e.Item2 ? 1 / e.Item1 : e.Item1;
			
			// A root damps the change: with d=2, star layouts scale by 2^0.1≈1.072 and absolute
			// layouts by 2^0.04≈1.028.
			var d0 = SmallWidth.GridUnitType == GridUnitType.Star && LargeWidth.GridUnitType == GridUnitType.Star
				? Math.Pow(d, 1 / 10.0)
				: Math.Pow(d, 1 / 25.0);

			// The small column grows by d0 while the big column shrinks by the same factor.
			SmallColumn.Width = new GridLength(SmallColumn.Width.Value * d0, SmallColumn.Width.GridUnitType);
			BigColumn.Width = new GridLength(BigColumn.Width.Value / d0, BigColumn.Width.GridUnitType);

			// If the small column would reach the old large width, the old widths are swapped and
			// the method stops.
			if (SmallColumn.Width.Value <= largeX)
			{
				SmallColumn.Width = new GridLength(largeX, SmallColumn.Width.GridUnitType);
				BigColumn.Width = new GridLength(smallX, BigColumn.Width.GridUnitType);
				return;
			}

			if (BigColumn.Width.Value <= smallX)
			{
				SmallColumn.Width = new GridLength(smallX, SmallColumn.Width.GridUnitType);
				BigColumn.Width = new GridLength(largeX, BigColumn.Width.GridUnitType);
				return;
			}

			// The new widths are kept only when the previous small/large ratio is at or below the
			// reference ratio. Otherwise the old widths are restored.
			if (smallX / largeX <= (LargeWidth.GridUnitType != GridUnitType.Absolute
					? SmallWidth.Value / LargeWidth.Value
					: SmallWidth.Value / BigColumn.Width.Value)) return;
			SmallColumn.Width = new GridLength(smallX, SmallColumn.Width.GridUnitType);
			BigColumn.Width = new GridLength(largeX, BigColumn.Width.GridUnitType);
		}
		#endregion
	}
}

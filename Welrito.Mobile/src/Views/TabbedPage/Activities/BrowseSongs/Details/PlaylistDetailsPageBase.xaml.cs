/*
 * Lays out a playlist's songs as a grid of fixed-width columns fitted to the page width. Safe-area
 * changes, screen-size allocation and the reset command all lead to CalculateSongs. It rebuilds
 * the grid's column and row definitions and passes the column count to the view model, skipping
 * the rebuild when the count is unchanged unless a reset is requested.
 */
using System.Windows.Input;
using NLog;
using Welrito.Mobile.Enums;
using Welrito.Mobile.ViewModels.TabbedPage.Activities.BrowseSongs.Details;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ICommand = System.Windows.Input.ICommand;

namespace Welrito.Mobile.Views.TabbedPage.Activities.BrowseSongs.Details
{
	public abstract partial class PlaylistDetailsPageBase
	{
		/// <summary>
		/// Static, so the larger size set for Large screens applies to every instance of this page
		/// type.
		/// </summary>
		public static int ItemSize = 112;
		private readonly double _marginHorizontal;
		/// <summary>
		/// Last column count applied, so a resize that fits the same number of columns skips the
		/// rebuild.
		/// </summary>
		private int _columnSpan;

		private double SpaceBetween => Grid.ColumnSpacing;

		private static void OnEmptyViewChanged(BindableObject bindable, object oldvalue, object newvalue)
		{
			// A null or non-View new value leaves the grid's current empty view in place.
			if (bindable is PlaylistDetailsPageBase page && newvalue is View view)
			{
				BindableLayout.SetEmptyView(page.Grid, view);
			}
		}

		public View EmptyView
		{
			get => (View)GetValue(EmptyViewProperty);
			set => SetValue(EmptyViewProperty, value);
		}

		public static readonly BindableProperty EmptyViewProperty = BindableProperty.Create(nameof(EmptyView), typeof(View), typeof(PlaylistDetailsPageBase), null, BindingMode.OneTime, propertyChanged: OnEmptyViewChanged);

		public ICommand ResetSongsCommand
		{
			get => (ICommand)GetValue(ResetSongsCommandProperty);
			set => SetValue(ResetSongsCommandProperty, value);
		}

		public static readonly BindableProperty ResetSongsCommandProperty = BindableProperty.Create(nameof(ResetSongsCommand), typeof(ICommand), typeof(PlaylistDetailsPageBase), null, BindingMode.OneWayToSource);

		protected PlaylistDetailsPageBase(Logger logger) : base(logger)
		{
			InitializeComponent();

			_marginHorizontal = Grid.Padding.Left + Grid.Padding.Right;
			ResetSongsCommand = new Command(() => CalculateSongs(true));
			// OneWayToSource pushes the command created above into the binding context's
			// ResetSongsCommand, letting the view model force a rebuild.
			this.SetBinding(ResetSongsCommandProperty, nameof(ResetSongsCommand));
		}

		public override void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
		{
			base.OnSafeAreaInsetsSet(safeAreaInsets);
			CalculateSongs();
		}

		protected override void OnScreenSizeAllocated(DeviceScreenSize screenSize)
		{
			if (screenSize == DeviceScreenSize.Large)
			{
				ItemSize = 149;
				Grid.RowSpacing = 24;
				Grid.ColumnSpacing = 24;
			}

			CalculateSongs();
		}

		private void CalculateSongs(bool reset = false)
		{
			// Before layout, or without the expected view model, there is nothing to measure
			// against.
			if (BindingContext is not PlaylistDetailsViewModelBase vm || Width < 1 || Height < 1)
			{
				return;
			}

			if (vm.TotalSongs == 0)
			{
				Grid.ColumnDefinitions.Clear();
				Grid.RowDefinitions.Clear();
				vm.CalculateSongs(0);
				return;
			}

			// Adding one spacing accounts for n columns having only n-1 gaps: width 400, padding
			// 32, no insets, spacing 8 and item 112 give (400-32+8)/120 = 3 columns.
			var columnSpan = (int)((Width - _marginHorizontal - SafeAreaInsets.Left - SafeAreaInsets.Right + SpaceBetween) / (ItemSize + SpaceBetween));
			if (!reset)
			{
				//Dont need to reset the grid if no new columns
				if (columnSpan == _columnSpan || columnSpan < 1)
				{
					return;
				}
			}

			_columnSpan = columnSpan;
			// For example, 10 songs over 3 columns need 4 auto-height rows.
			var rowCount = (int)System.Math.Ceiling((double)vm.TotalSongs / columnSpan);
			Grid.ColumnDefinitions.Clear();
			Grid.RowDefinitions.Clear();

			for (var i = 0; i < columnSpan; i++)
			{
				Grid.ColumnDefinitions.Add(new ColumnDefinition { Width = ItemSize });
			}

			for (var i = 0; i < rowCount; i++)
			{
				Grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			}

			vm.CalculateSongs(columnSpan);
		}
	}
}

/*
 * Shows a popup with three tempo options and highlights the one whose index comes from the view
 * model's SelectedTempoIndex binding. The constructor hides the page, gathers the three labels and
 * borders into parallel lists, and binds SelectedTempo. Each change of that value repaints the old
 * and new options and makes the page visible. While the page is shown, size changes of the tempo
 * container turn the container and every option border into pill shapes whose corner radius is
 * half the container height.
 */
using Microsoft.Maui.Controls.Shapes;
using NLog;
using Welrito.Common.GracefulExecution;
using Welrito.Mobile.Enums;
using Welrito.Mobile.Extensions;
using Welrito.Mobile.Resources;
using Welrito.Mobile.Views.Base;

namespace Welrito.Mobile.Views.MainPage;

public partial class TempoSelectionPopupPage : PrismPopupPageBase
{
	#region private members

	private readonly IGracefulExecutor _gracefulExecutor;
	private readonly IReadOnlyList<Label> _tempoLabels;
	private readonly IReadOnlyList<Border> _tempoBorders;
	private double _previousTempoWidth;
	private double _previousTempoHeight;
	
	#endregion

	#region bindable properties

	public static readonly BindableProperty SelectedTempoProperty =
		BindableProperty.Create("SelectedTempo",	// PropertyName
			typeof(int),                            // ReturnType
			typeof(TempoSelectionPopupPage),	    // DeclaringType
			defaultValue: -1,						// defaultValue
			BindingMode.OneWay,						// defaultBindingMode
			null,									// validateValue
			propertyChanged: OnTempoSelectionChanged);	// propertyChanged

	public int SelectedTempo
	{
		get => (int)GetValue(SelectedTempoProperty);
		set => SetValue(SelectedTempoProperty, value);
	}
	
	/// <summary>
	/// Delegate method when the property <see cref="SelectedTempoProperty"/> changes
	/// </summary>
	/// <param name="bindable"></param>
	/// <param name="oldvalue"></param>
	/// <param name="newvalue"></param>
	private static void OnTempoSelectionChanged(BindableObject bindable, object oldvalue, object newvalue)
	{
		if (bindable is not TempoSelectionPopupPage page)
		{
			return;
		}

		int newValue;
		// Values outside 0 to label count minus one leave colors and visibility unchanged.
		// Examples are the default -1, or 3 with three labels. In that case the page stays hidden
		// until a valid index arrives.
		if (newvalue is not int value || (value < 0 || value > (page._tempoLabels.Count - 1)))
		{
			return;
		}

		newValue = value;

		// Only the previously selected option is reset here, and only when it was a valid index;
		// other options keep their current colors.
		if (oldvalue is int oldValue && oldValue != newValue)
		{
			if (oldValue >= 0 && oldValue < page._tempoLabels.Count)
			{
				page._tempoLabels[oldValue].TextColor = ColorLoader.ColorMartinique.FormsColor;
				page._tempoBorders[oldValue].Background = null;
			}
		}

		page._tempoLabels[newValue].TextColor	= Colors.White;
		page._tempoBorders[newValue].Background = new SolidColorBrush(ColorLoader.ColorPurple.FormsColor);
		
		// Update UI
		page.IsVisible = true;
	}
	
	#endregion
	
	#region constructors

	public TempoSelectionPopupPage(IGracefulExecutor gracefulExecutor) : base(LogManager.GetCurrentClassLogger())
	{
		// The page starts hidden and is shown only by the first valid SelectedTempo change, so the
		// popup never appears without a highlighted option.
		IsVisible = false;
		_gracefulExecutor = gracefulExecutor;
		InitializeComponent();
		// Both lists must keep the same order and length, because one index addresses the label
		// and the border of the same option.
		_tempoLabels = new Label[] { FirstLabel, SecondLabel, ThirdLabel };
		_tempoBorders = new Border[] { FirstBorder, SecondBorder, ThirdBorder };
		this.SetBinding(SelectedTempoProperty, nameof(ViewModels.MainPage.TempoSelectionPopupPageViewModel.SelectedTempoIndex));
	}

	#endregion
	
	#region public and overriden methods

	protected override void OnScreenSizeAllocated(DeviceScreenSize screenSize)
	{
		Container.SetMaxWidthOnPage(_gracefulExecutor, this, 400);
	}
	
	protected override void SafeOnAppearing()
	{
		base.SafeOnAppearing();
		// Runs once directly because the container may already be sized before the handler is
		// attached; SafeOnDisappearing detaches it again.
		OnTempoContainerSizeChanged(null,null);
		TempoContainer.SizeChanged += OnTempoContainerSizeChanged;
	}
	
	protected override void SafeOnDisappearing()
	{
		base.SafeOnDisappearing();
		TempoContainer.SizeChanged -= OnTempoContainerSizeChanged;
	}

	#endregion
	
	#region private methods
	
	private void OnTempoContainerSizeChanged(object? sender, EventArgs? e)
	{
		// Leaves the shapes untouched when the size check fails; the check is given the stored
		// previous width and height by reference.
		if (!TempoContainer.IsSizeAllocated(ref _previousTempoWidth, ref _previousTempoHeight))
		{
			return;
		}

		// Example: a container 48 high gives a radius of 24, so both ends are fully rounded.
		float cornerRadius = (float)(TempoContainer.Height / 2.0);
		TempoContainer.StrokeShape = new RoundRectangle
		                             {
			                             CornerRadius = cornerRadius
		                             };
		
		foreach (var border in _tempoBorders)
		{
			border.StrokeShape = new RoundRectangle
			                     {
				                     CornerRadius = cornerRadius
			                     };
		}
	}

	#endregion
}

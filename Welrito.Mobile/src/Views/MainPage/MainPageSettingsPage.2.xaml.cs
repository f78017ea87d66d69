/*
 * Declares a bindable SettingsModel property on the main page settings screen, registered one-way
 * with a change callback, and exposes the page's binding context to the base page class as its
 * typed view model. The base class asks GetPageViewModel for this view model.
 */
namespace Welrito.Mobile.Views.MainPage;

using Welrito.Logging;
using Welrito.Mobile.Model;
using Welrito.Mobile.ViewModels.MainPage;
using Welrito.Mobile.Views.Base;
using Xamarin.Forms;

/// <summary>
/// MainPageSettings Page
/// </summary>
public partial class MainPageSettingsPage : PrismPageWithNavigationHeaderBase {
	/// <summary>
	/// SettingsModelProperty
	/// </summary>
	public static readonly BindableProperty SettingsModelProperty = BindableProperty.Create(
		propertyName: "SettingsModel",
		returnType: typeof(MainPageSettingsModel),
		declaringType: typeof(MainPageSettingsPage),
		defaultValue: null,
		defaultBindingMode: BindingMode.OneWay,
		validateValue: null,
		propertyChanged: SettingsModelPropertyChanged,
		propertyChanging: null,
		coerceValue: null,
		defaultValueCreator: null
		);

	/// <summary>
	/// Initializes a new instance of the <see cref="MainPageSettingsPage" /> class.
	/// </summary>
	public MainPageSettingsPage() {
		// Builds the controls declared in the page's XAML, so named elements exist only after this
		// call.
		InitializeComponent();
	}

	/// <summary>
	/// SettingsModelProperty
	/// </summary>
	public MainPageSettingsModel SettingsModel { get; set; }

	/// <inheritdoc />
	protected override MainPageSettingsPageViewModel? GetPageViewModel() {
		// The as cast yields null rather than throwing when the binding context is unset or of
		// another type.
		return BindingContext as MainPageSettingsPageViewModel;
	}
}

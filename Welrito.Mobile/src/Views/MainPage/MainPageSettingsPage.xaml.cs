/*
 * Shows a settings page whose SettingsModel property is bound to the binding context's
 * SettingsModel. Each time that value changes, the page rebuilds a PlayTypeVisibilityHelper over
 * fixed control groups and applies visibility for the session's play type.
 */
using System.Collections.Generic;
using NLog;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Model;
using Welrito.Mobile.Views.Base;
using Xamarin.Forms;

namespace Welrito.Mobile.Views.MainPage;

public partial class MainPageSettingsPage : PrismPageWithNavigationHeaderBase
{
    /// <summary>
    /// The change callback is what re-evaluates control visibility each time a new model arrives.
    /// </summary>
    public static readonly BindableProperty SettingsModelProperty = BindableProperty.Create(
        propertyName: nameof(SettingsModel),
        returnType: typeof(MainPageSettingsModel),
        declaringType: typeof(MainPageSettingsPage), 
        propertyChanged: SettingsModelPropertyChanged);

    private static void SettingsModelPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        ((MainPageSettingsPage) bindable).SetPlayTypeControlsVisibility();
    }

    public MainPageSettingsModel SettingsModel
    {
        get => (MainPageSettingsModel) GetValue(SettingsModelProperty);
        set => SetValue(SettingsModelProperty, value);
    }

    public MainPageSettingsPage() : base(LogManager.GetCurrentClassLogger())
    {
        InitializeComponent();
        // Without this binding the property keeps its default, and the visibility callback would
        // not fire from the view model.
        this.SetBinding(SettingsModelProperty, nameof(SettingsModel));
    }

    private void SetPlayTypeControlsVisibility()
    {
        // Only the second list (CalibrationGrid) and the third list (volume and position indicator
        // layouts) are populated; the helper's parameter order decides what each group means.
        var helper = new PlayTypeVisibilityHelper(new List<VisualElement>(), new List<VisualElement>() {CalibrationGrid },
            new List<VisualElement>() {VolumeSettingsStackLayout, PositionIndicatorSettingsStackLayout }, new List<VisualElement>(),
            new List<VisualElement>(), new List<VisualElement>(), new List<VisualElement>());

        // The play type is read from the view model, not from the callback's new value; any other
        // BindingContext type leaves visibility unchanged.
        if (BindingContext is ViewModels.MainPage.MainPageSettingsPageViewModel viewModel)
        {
            helper.UpdateVisibility(viewModel.SettingsModel.WelritoSessionInfo.PlayType);
        }
    }
}

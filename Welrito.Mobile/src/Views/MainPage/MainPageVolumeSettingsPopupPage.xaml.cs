/*
 * A popup page that shows or hides its solo-track volume grid according to the session's play
 * type. The constructor binds the page's SettingsModel property to the binding context's
 * SettingsModel, and each change of that value rebuilds a PlayTypeVisibilityHelper and applies the
 * view model's play type.
 */
using Welrito.Mobile.Helper;
using Welrito.Mobile.Model;
using Welrito.Mobile.ViewModels.MainPage;
using Welrito.Mobile.Views.Base;
using System.Collections.Generic;
using NLog;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Welrito.Mobile.Settings;
using VisualElement = Xamarin.Forms.VisualElement;

namespace Welrito.Mobile.Views.MainPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPageVolumeSettingsPopupPage : PrismPopupPageBase
    {
        public MainPageVolumeSettingsPopupPage()
            : base(LogManager.GetCurrentClassLogger())
        {
            InitializeComponent();

            // The path resolves against the BindingContext, so the change callback runs only once
            // a context supplies a SettingsModel that differs from the current, initially null,
            // value.
            this.SetBinding(SettingsModelProperty, "SettingsModel");

            RegisterSkiaComponent(IsDisabledOverlay);
        }

        private static void SettingsModelPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            ((MainPageVolumeSettingsPopupPage)bindable).SetPlayTypeControlsVisibility();
        }

        public static readonly BindableProperty SettingsModelProperty = BindableProperty.Create("SettingsModel", typeof(MainPageSettingsModel), typeof(MainPageVolumeSettingsPopupPage), defaultBindingMode: BindingMode.OneWay, propertyChanged: SettingsModelPropertyChanged);

        public MainPageSettingsModel SettingsModel
        {
            get => (MainPageSettingsModel)GetValue(SettingsModelProperty);
            set => SetValue(SettingsModelProperty, value);
        }

        private void SetPlayTypeControlsVisibility()
        {
            // Only the second of the seven lists holds an element, so this helper can only affect
            // SoloTrackVolumeGrid; the helper decides what each list position means.
            PlayTypeVisibilityHelper playTypeVisibilityHelper = new PlayTypeVisibilityHelper(
                        new List<VisualElement>(),
                        new List<VisualElement>() { SoloTrackVolumeGrid },
                        new List<VisualElement>(),
                        new List<VisualElement>(),
                        new List<VisualElement>(),
                        new List<VisualElement>(),
                        new List<VisualElement>());
            // The play type comes from the view model's SettingsModel rather than the callback's
            // new value, and a context of any other type leaves visibility unchanged.
            if (this.BindingContext is MainPageVolumeSettingsPopupPageViewModel vm)
            {
                playTypeVisibilityHelper.UpdateVisibility(vm.SettingsModel.WelritoSessionInfo.PlayType);
            }
        }
    }
}

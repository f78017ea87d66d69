/*
 * A horizontal, centred row of localised buttons whose commands bind by name to the inherited
 * binding context; binding SessionStarted to true disables the whole row, and false enables it
 * again.
 */
using Welrito.Mobile.Helper;
using Xamarin.Forms;

namespace Welrito.Mobile.Views.MainPage
{
    /// <summary>
    /// The play page's settings row (tempo, volume, settings), bound to the page's view model
    /// commands; it is disabled while a session runs.
    /// </summary>
    public class MainPageSettingsButtons : StackLayout
    {
        public static readonly BindableProperty SessionStartedProperty = BindableProperty.Create(nameof(SessionStarted), typeof(bool), typeof(MainPageSettingsButtons),
            false, propertyChanged: (bindable, _, newValue) => ((MainPageSettingsButtons)bindable).IsEnabled = !(bool)newValue);

        public MainPageSettingsButtons()
        {
            Orientation = StackOrientation.Horizontal;
            HorizontalOptions = LayoutOptions.Center;
            Children.Add(CreateButton("MainPagePopupAdjustVolume", "NavigateToVolumeSettingsPopUpPageCommand"));
            Children.Add(CreateButton("MainPageOpenSettingsButton", "NavigateToMainPageSettingsPageCommand"));
        }

        public bool SessionStarted
        {
            get => (bool)GetValue(SessionStartedProperty);
            set => SetValue(SessionStartedProperty, value);
        }

        /// <summary>
        /// The localisation key is resolved once, when the button is built, so a later language
        /// change does not reach these captions.
        /// </summary>
        private static Button CreateButton(string textKey, string commandPath)
        {
            var button = new Button { Text = ResxHelper.Localize(textKey) };
            button.SetBinding(Button.CommandProperty, commandPath);
            return button;
        }
    }
}

/*
 * A settings row that shows its arrow image from construction and runs a bindable command on tap;
 * whenever the Command property changes, the row's gesture recognizers are rebuilt around the new
 * command.
 */
using Welrito.Mobile.Effects;
using System.Windows.Input;
using Xamarin.Forms;


namespace Welrito.Mobile.CustomControls.SettingsEntry
{
    public class SettingsEntry : SettingsEntryBase
    {

        public static readonly new BindableProperty CommandProperty =
            BindableProperty.Create(
                nameof(Command),
                typeof(ICommand),
                typeof(SettingsToggleEntry),
                default(ICommand),
                BindingMode.OneWay);

        public new ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public SettingsEntry()
        {
            GetArrowCachedImage().IsVisible = true;
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == nameof(Command))
            {
                // Clearing first keeps a single recognizer, so the earlier command no longer fires
                // after Command is reassigned.
                GestureRecognizers.Clear();

                GestureRecognizers.Add(new CustomGestureRecognizer {Command = Command});    
            }
        }
    }
}

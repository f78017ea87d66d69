using System.Windows.Input;
using Xamarin.Forms;

namespace Welrito.Mobile.Effects
{
    /// <summary>
    /// A tap recognizer whose Command (with CommandParameter) runs when the view it is attached to
    /// is tapped.
    /// </summary>
    public class CustomGestureRecognizer : GestureRecognizer
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(CustomGestureRecognizer));

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(CustomGestureRecognizer));

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        /// <summary>
        /// Called by the platform when the view is tapped.
        /// </summary>
        public void SendTapped()
        {
            if (Command?.CanExecute(CommandParameter) == true)
            {
                Command.Execute(CommandParameter);
            }
        }
    }
}

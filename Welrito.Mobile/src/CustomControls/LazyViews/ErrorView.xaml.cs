/*
 * A content view for an error state whose retry button runs a command bound from outside; setting
 * RetryCommand hands the command to the button through the property-changed callback.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.CustomControls.LazyViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ErrorView : ContentView
    {
        public static readonly BindableProperty RetryCommandProperty = BindableProperty.Create(
            nameof(RetryCommand),
            typeof(ICommand),
            typeof(ErrorView),
            propertyChanged: RetryCommandPropertyChanged);

        private static void RetryCommandPropertyChanged(
            BindableObject bindable, 
            object oldvalue, 
            object newvalue)
        {
            // Only ICommand values reach the button, so setting null keeps the button's previous
            // command.
            if (newvalue is ICommand command)
            {
                ((ErrorView)bindable).RetryButton.Command = command;
            }
        }

        public ICommand RetryCommand
        {
            get => (ICommand)GetValue(RetryCommandProperty);
            set => SetValue(RetryCommandProperty, value);
        }

        public ErrorView()
        {
            // Creates RetryButton from the XAML, which the callback then uses.
            InitializeComponent();
        }
    }
}

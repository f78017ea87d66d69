/*
 * A Frame that, once given a command, becomes tappable through one CustomGestureRecognizer whose
 * parameter is the view's current binding context. Setting the command rebuilds the recognizers,
 * and binding-context changes refresh the parameter in place.
 */
using System.Linq;
using System.Windows.Input;
using Welrito.Mobile.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Onboarding
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnboardingChoiceItemView : Frame
    {
        /// <summary>
        /// The default binding mode is OneTime, so a binding supplies the command only once.
        /// </summary>
        public static readonly BindableProperty ItemTappedCommandProperty =
            BindableProperty.Create(nameof(ItemTappedCommand), typeof(ICommand), typeof(OnboardingChoiceItemView), null,
                BindingMode.OneTime, null, OnItemTappedCommandChanged);

        private static void OnItemTappedCommandChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if(!(bindable is OnboardingChoiceItemView pageContent))
                return;

            // Clear removes every recognizer, so at most one command recognizer remains, and a
            // null command leaves the view untappable.
            pageContent.GestureRecognizers.Clear();
            if (newvalue is ICommand command)
                pageContent.GestureRecognizers.Add(new CustomGestureRecognizer{Command = command, CommandParameter = pageContent.BindingContext});
        }

        public ICommand ItemTappedCommand
        {
            get { return (ICommand) GetValue(ItemTappedCommandProperty); }
            set { SetValue(ItemTappedCommandProperty, value); }
        }

        public OnboardingChoiceItemView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Before any command is set there is no recognizer, so nothing is updated.
            if (!(GestureRecognizers.FirstOrDefault(x => x is CustomGestureRecognizer) is CustomGestureRecognizer gestureRecognizer))
                return;
            gestureRecognizer.CommandParameter = BindingContext;
        }
    }
}

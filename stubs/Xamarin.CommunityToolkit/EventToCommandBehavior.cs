// Stand-in for Xamarin.CommunityToolkit.Behaviors.EventToCommandBehavior (not served): runs Command
// with the event's arguments each time the named event of the element is raised. The behavior takes
// its element's BindingContext, so Command can be bound to the page's view model.
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Behaviors
{
    public class EventToCommandBehavior : Behavior<VisualElement>
    {
        public static readonly BindableProperty EventNameProperty =
            BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior));

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));

        private static readonly MethodInfo OnEventMethod =
            typeof(EventToCommandBehavior).GetMethod(nameof(OnEvent), BindingFlags.NonPublic | BindingFlags.Instance);

        private EventInfo _event;
        private Delegate _handler;

        /// <summary>
        /// The event name is read only once, when the behavior attaches, so a later change does not
        /// move the handler; the toolkit's behavior re-hooks the event when EventName changes.
        /// </summary>
        public string EventName
        {
            get => (string)GetValue(EventNameProperty);
            set => SetValue(EventNameProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnElementBindingContextChanged;

            _event = bindable.GetType().GetRuntimeEvent(EventName)
                     ?? throw new ArgumentException("No event named '" + EventName + "' on " + bindable.GetType().Name);
            _handler = OnEventMethod.CreateDelegate(_event.EventHandlerType, this);
            _event.AddEventHandler(bindable, _handler);
        }

        protected override void OnDetachingFrom(VisualElement bindable)
        {
            _event?.RemoveEventHandler(bindable, _handler);
            _event = null;
            _handler = null;
            bindable.BindingContextChanged -= OnElementBindingContextChanged;
            BindingContext = null;
            base.OnDetachingFrom(bindable);
        }

        private void OnElementBindingContextChanged(object sender, EventArgs e) =>
            BindingContext = ((BindableObject)sender).BindingContext;

        /// <summary>
        /// The event's own args always go to the command, since this stub has neither
        /// CommandParameter nor EventArgsConverter, both of which the toolkit's behavior offers.
        /// </summary>
        private void OnEvent(object sender, EventArgs eventArgs)
        {
            if (Command?.CanExecute(eventArgs) == true)
            {
                Command.Execute(eventArgs);
            }
        }
    }
}

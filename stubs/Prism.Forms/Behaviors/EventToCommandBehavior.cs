// Stands in for Prism.Behaviors.EventToCommandBehavior (Prism.Forms 7.2): runs Command when the
// element raises the event named EventName. The command gets the event args taken down
// EventArgsParameterPath, or converted by EventArgsConverter, or as they are.
using System;
using System.Globalization;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace Prism.Behaviors
{
    public class EventToCommandBehavior : Behavior<VisualElement>
    {
        public static readonly BindableProperty EventNameProperty =
            BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior), propertyChanged: OnEventNameChanged);

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));

        public static readonly BindableProperty EventArgsConverterProperty =
            BindableProperty.Create(nameof(EventArgsConverter), typeof(IValueConverter), typeof(EventToCommandBehavior));

        public static readonly BindableProperty EventArgsParameterPathProperty =
            BindableProperty.Create(nameof(EventArgsParameterPath), typeof(string), typeof(EventToCommandBehavior));

        private VisualElement _associatedObject;
        private EventInfo _eventInfo;
        private Delegate _handler;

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

        public IValueConverter EventArgsConverter
        {
            get => (IValueConverter)GetValue(EventArgsConverterProperty);
            set => SetValue(EventArgsConverterProperty, value);
        }

        public string EventArgsParameterPath
        {
            get => (string)GetValue(EventArgsParameterPathProperty);
            set => SetValue(EventArgsParameterPathProperty, value);
        }

        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            _associatedObject = bindable;
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnAssociatedBindingContextChanged;
            AddHandler(EventName);
        }

        protected override void OnDetachingFrom(VisualElement bindable)
        {
            RemoveHandler();
            bindable.BindingContextChanged -= OnAssociatedBindingContextChanged;
            BindingContext = null;
            _associatedObject = null;
            base.OnDetachingFrom(bindable);
        }

        private static void OnEventNameChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var behavior = (EventToCommandBehavior)bindable;
            if (behavior._associatedObject != null)
            {
                behavior.RemoveHandler();
                behavior.AddHandler((string)newValue);
            }
        }

        private void OnAssociatedBindingContextChanged(object sender, EventArgs e)
        {
            BindingContext = _associatedObject.BindingContext;
        }

        private void AddHandler(string eventName)
        {
            if (string.IsNullOrEmpty(eventName))
            {
                return;
            }

            _eventInfo = _associatedObject.GetType().GetRuntimeEvent(eventName)
                         ?? throw new ArgumentException($"{_associatedObject.GetType().Name} has no event {eventName}.");
            var method = typeof(EventToCommandBehavior).GetMethod(nameof(OnEventRaised), BindingFlags.NonPublic | BindingFlags.Instance);
            _handler = method.CreateDelegate(_eventInfo.EventHandlerType, this);
            _eventInfo.AddEventHandler(_associatedObject, _handler);
        }

        private void RemoveHandler()
        {
            if (_eventInfo != null && _handler != null)
            {
                _eventInfo.RemoveEventHandler(_associatedObject, _handler);
            }

            _eventInfo = null;
            _handler = null;
        }

        private void OnEventRaised(object sender, EventArgs eventArgs)
        {
            var command = Command;
            if (command == null)
            {
                return;
            }

            // The command gets only the event args or a value taken from them. Prism's behavior
            // also has a CommandParameter property, which is passed instead when it is set.
            object parameter = eventArgs;
            if (!string.IsNullOrEmpty(EventArgsParameterPath))
            {
                foreach (var propertyName in EventArgsParameterPath.Split('.'))
                {
                    parameter = parameter?.GetType().GetRuntimeProperty(propertyName)?.GetValue(parameter);
                }
            }
            else if (EventArgsConverter != null)
            {
                // The converter parameter is always null here. Prism passes
                // EventArgsConverterParameter, a property this stub does not have.
                parameter = EventArgsConverter.Convert(eventArgs, typeof(object), null, CultureInfo.CurrentUICulture);
            }

            if (command.CanExecute(parameter))
            {
                command.Execute(parameter);
            }
        }
    }
}

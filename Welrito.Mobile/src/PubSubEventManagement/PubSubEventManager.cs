/*
 * Wraps the Prism event aggregator so callers can subscribe and publish by event type alone. Each
 * method fetches the event instance with GetEvent<TEvent>() and forwards the call to it. One
 * overload pair handles events that carry a TParameter payload, and the other handles events
 * without one.
 */
namespace Welrito.Mobile.PubSubEventManagement
{
    /// <summary>
    /// Subscribes and publishes through the Prism event aggregator.
    /// </summary>
    public class PubSubEventManager : IPubSubEventManager
    {
        private readonly IEventAggregator _eventAggregator;

        public PubSubEventManager(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }

        /// <summary>
        /// The returned SubscriptionToken is Prism's handle for removing this subscription later.
        /// </summary>
        public SubscriptionToken SubscribeTo<TEvent, TParameter>(Action<TParameter> action) where TEvent : PubSubEvent<TParameter>, new()
        {
            return _eventAggregator.GetEvent<TEvent>().Subscribe(action);
        }

        public SubscriptionToken SubscribeTo<TEvent>(Action action) where TEvent : PubSubEvent, new()
        {
            return _eventAggregator.GetEvent<TEvent>().Subscribe(action);
        }

        public void PublishEvent<TEvent, TParameter>(TParameter payload) where TEvent : PubSubEvent<TParameter>, new()
        {
            _eventAggregator.GetEvent<TEvent>().Publish(payload);
        }

        public void PublishEvent<TEvent>() where TEvent : PubSubEvent, new()
        {
            _eventAggregator.GetEvent<TEvent>().Publish();
        }
    }
}

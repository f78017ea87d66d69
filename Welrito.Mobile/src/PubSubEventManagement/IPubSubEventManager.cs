/*
 * Subscribes to and publishes PubSubEvent types chosen by type parameter, with or without a
 * payload; each event type needs a parameterless constructor, and subscribing returns a
 * SubscriptionToken.
 */
namespace Welrito.Mobile.PubSubEventManagement
{
    public interface IPubSubEventManager
    {
        SubscriptionToken SubscribeTo<TEvent, TParameter>(
            Action<TParameter> action)
            where TEvent : PubSubEvent<TParameter>, new();

        SubscriptionToken SubscribeTo<TEvent>(
            Action action)
            where TEvent : PubSubEvent, new();

        void PublishEvent<TEvent, TParameter>(
            TParameter payload)
            where TEvent : PubSubEvent<TParameter>, new();

        void PublishEvent<TEvent>()
            where TEvent : PubSubEvent, new();
    }
}

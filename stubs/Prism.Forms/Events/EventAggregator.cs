// Stands in for Prism.Events (Prism.Core 7.2): one event object per event type; subscribers are held
// weakly (a subscriber that is otherwise gone stops receiving) and called on the publishing thread.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Prism.Events
{
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();

        /// <summary>
        /// Prism's EventAggregator also gives each new event the SynchronizationContext captured
        /// when the aggregator was built, for delivery on the UI thread. Here no context is kept,
        /// so every subscriber runs on the publishing thread.
        /// </summary>
        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (_events)
            {
                if (!_events.TryGetValue(typeof(TEventType), out var existing))
                {
                    existing = new TEventType();
                    _events[typeof(TEventType)] = existing;
                }

                return (TEventType)existing;
            }
        }
    }

    /// <summary>Identifies a subscription; disposing it unsubscribes.</summary>
    public class SubscriptionToken : IDisposable
    {
        private Action<SubscriptionToken> _unsubscribe;

        internal SubscriptionToken(Action<SubscriptionToken> unsubscribe)
        {
            _unsubscribe = unsubscribe;
        }

        public void Dispose()
        {
            _unsubscribe?.Invoke(this);
            _unsubscribe = null;
        }
    }

    public abstract class EventBase
    {
        private readonly List<(SubscriptionToken Token, WeakDelegate Action)> _subscriptions = new List<(SubscriptionToken, WeakDelegate)>();

        public void Unsubscribe(SubscriptionToken token)
        {
            lock (_subscriptions)
            {
                _subscriptions.RemoveAll(s => s.Token == token);
            }
        }

        protected SubscriptionToken InternalSubscribe(Delegate action)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }

            var token = new SubscriptionToken(Unsubscribe);
            lock (_subscriptions)
            {
                _subscriptions.Add((token, new WeakDelegate(action)));
            }

            return token;
        }

        /// <summary>The actions of the subscribers still alive; the others are dropped.</summary>
        protected List<Delegate> LiveSubscriptions()
        {
            lock (_subscriptions)
            {
                _subscriptions.RemoveAll(s => !s.Action.IsAlive);
                return _subscriptions.Select(s => s.Action.Target).Where(d => d != null).ToList();
            }
        }

        private class WeakDelegate
        {
            private readonly WeakReference _target;
            private readonly MethodInfo _method;
            private readonly Type _delegateType;
            private readonly Delegate _static;

            public WeakDelegate(Delegate action)
            {
                if (action.Target == null)
                {
                    _static = action;
                    return;
                }

                _target = new WeakReference(action.Target);
                _method = action.Method;
                _delegateType = action.GetType();
            }

            public bool IsAlive => _static != null || _target.IsAlive;

            public Delegate Target
            {
                get
                {
                    if (_static != null)
                    {
                        return _static;
                    }

                    var target = _target.Target;
                    return target == null ? null : _method.CreateDelegate(_delegateType, target);
                }
            }
        }
    }

    public class PubSubEvent : EventBase
    {
        /// <summary>
        /// Prism's PubSubEvent also has Subscribe overloads taking a ThreadOption, a
        /// keepSubscriberReferenceAlive flag and a filter, plus Unsubscribe by action and Contains.
        /// Only this plain form exists here, and it matches Prism's defaults of a weak reference
        /// and the publisher's thread.
        /// </summary>
        public SubscriptionToken Subscribe(Action action)
        {
            return InternalSubscribe(action);
        }

        public void Publish()
        {
            foreach (Action action in LiveSubscriptions())
            {
                action();
            }
        }
    }

    public class PubSubEvent<TPayload> : EventBase
    {
        /// <summary>
        /// As with the plain event, there are no overloads here for thread, strong reference or
        /// filter.
        /// </summary>
        public SubscriptionToken Subscribe(Action<TPayload> action)
        {
            return InternalSubscribe(action);
        }

        public void Publish(TPayload payload)
        {
            foreach (Action<TPayload> action in LiveSubscriptions())
            {
                action(payload);
            }
        }
    }
}

// Stand-in for Prism 4's event aggregator (Microsoft.Practices.Prism.Events): one event instance
// per event type; Publish calls the subscribers in the order they subscribed.
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.Prism.Events
{
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> m_events = new Dictionary<Type, EventBase>();

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (m_events)
            {
                EventBase e;
                if (!m_events.TryGetValue(typeof(TEventType), out e))
                {
                    e = new TEventType();
                    m_events[typeof(TEventType)] = e;
                }
                return (TEventType)e;
            }
        }
    }

    public abstract class EventBase
    {
    }

    public enum ThreadOption
    {
        PublisherThread,
        UIThread,
        BackgroundThread,
    }

    public class SubscriptionToken
    {
    }

    public class CompositePresentationEvent<TPayload> : EventBase
    {
        private readonly List<KeyValuePair<SubscriptionToken, Action<TPayload>>> m_subscribers =
            new List<KeyValuePair<SubscriptionToken, Action<TPayload>>>();

        public SubscriptionToken Subscribe(Action<TPayload> action)
        {
            var token = new SubscriptionToken();
            lock (m_subscribers) m_subscribers.Add(new KeyValuePair<SubscriptionToken, Action<TPayload>>(token, action));
            return token;
        }

        /// <summary>
        /// The thread option is ignored, so every action runs on the publisher's thread, unlike
        /// Prism, which dispatches UIThread and BackgroundThread subscribers.
        /// </summary>
        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption)
        {
            return Subscribe(action);
        }

        /// <summary>
        /// Subscribers are always held strongly in this stub, unlike Prism, which holds them weakly
        /// unless keepSubscriberReferenceAlive is true.
        /// </summary>
        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive)
        {
            return Subscribe(action);
        }

        // Subscribers with a filter get only the payloads it lets through.
        public SubscriptionToken Subscribe(Action<TPayload> action, Predicate<TPayload> filter)
        {
            return Subscribe(p => { if (filter(p)) action(p); });
        }

        public void Unsubscribe(SubscriptionToken token)
        {
            lock (m_subscribers) m_subscribers.RemoveAll(s => s.Key == token);
        }

        public void Unsubscribe(Action<TPayload> action)
        {
            lock (m_subscribers) m_subscribers.RemoveAll(s => s.Value == action);
        }

        public void Publish(TPayload payload)
        {
            KeyValuePair<SubscriptionToken, Action<TPayload>>[] subs;
            lock (m_subscribers) subs = m_subscribers.ToArray();
            foreach (var s in subs) s.Value(payload);
        }
    }
}

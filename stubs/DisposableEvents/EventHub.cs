// Stand-in for DisposableEvents' hubs: one event a message type, made on first use.
using System;
using System.Collections.Generic;
using DisposableEvents.Factories;

namespace DisposableEvents
{
    public interface IEventHub
    {
        IEventPublisher<T> GetPublisher<T>();
        IEventSubscriber<T> GetSubscriber<T>();
    }

    public class EventHub : IEventHub
    {
        private readonly IEventFactory factory;
        private readonly Dictionary<Type, object> events = new();

        public EventHub(IEventFactory factory)
        {
            this.factory = factory;
        }

        public IEventPublisher<T> GetPublisher<T>() => Get<T>();

        public IEventSubscriber<T> GetSubscriber<T>() => Get<T>();

        private DisposableEvent<T> Get<T>()
        {
            if (!events.TryGetValue(typeof(T), out var found))
            {
                events[typeof(T)] = found = factory.Create<T>();
            }

            return (DisposableEvent<T>)found;
        }
    }

    /// <summary>
    /// A hub whose message types are restricted to TRestriction.
    /// </summary>
    public interface IEventHub<in TRestriction>
    {
        IEventPublisher<T> GetPublisher<T>() where T : TRestriction;
        IEventSubscriber<T> GetSubscriber<T>() where T : TRestriction;
    }

    public class EventHub<TRestriction> : IEventHub<TRestriction>
    {
        private readonly EventHub hub = new(new EventFactory());

        public IEventPublisher<T> GetPublisher<T>() where T : TRestriction => hub.GetPublisher<T>();

        public IEventSubscriber<T> GetSubscriber<T>() where T : TRestriction => hub.GetSubscriber<T>();
    }

    /// <summary>
    /// The hub the game sets at start, for code that is not injected.
    /// </summary>
    public static class GlobalEventHub
    {
        private static IEventHub hub;

        public static void SetHub(IEventHub eventHub) => hub = eventHub;

        public static IEventPublisher<T> GetPublisher<T>() => Hub.GetPublisher<T>();

        public static IEventSubscriber<T> GetSubscriber<T>() => Hub.GetSubscriber<T>();

        private static IEventHub Hub => hub ?? throw new InvalidOperationException("No global event hub has been set.");
    }
}

namespace DisposableEvents.Factories
{
    public interface IEventFactory
    {
        DisposableEvent<T> Create<T>();
    }

    public class EventFactory : IEventFactory
    {
        public DisposableEvent<T> Create<T>() => new();
    }
}

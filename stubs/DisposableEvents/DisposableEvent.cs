// Stand-in for DisposableEvents' events: subscribers and publishers of one message type, each subscription an IDisposable.
using System;
using System.Collections.Generic;

namespace DisposableEvents
{
    public struct Void
    {
    }

    public interface IEventSubscriber<T>
    {
        IDisposable Subscribe(Action<T> handler);

        IDisposable Subscribe<TState>(TState state, Action<TState, T> handler) =>
            Subscribe(message => handler(state, message));

        /// <summary>
        /// The handler runs for the first message only, then the subscription ends.
        /// </summary>
        IDisposable SubscribeOnce<TState>(TState state, Action<TState, T> handler)
        {
            IDisposable subscription = null;
            subscription = Subscribe(message =>
            {
                subscription.Dispose();
                handler(state, message);
            });
            return subscription;
        }
    }

    public interface IEventPublisher<T>
    {
        void Publish(T message);

        void Publish();
    }

    public class DisposableEvent<T> : IEventSubscriber<T>, IEventPublisher<T>
    {
        private readonly List<Subscription> subscriptions = new();

        public IDisposable Subscribe(Action<T> handler)
        {
            var subscription = new Subscription(this, handler);
            subscriptions.Add(subscription);
            return subscription;
        }

        /// <summary>
        /// Handlers run in the order subscribed; one unsubscribed by an earlier handler is skipped,
        /// one subscribed meanwhile waits for the next message.
        /// </summary>
        public void Publish(T message)
        {
            foreach (var subscription in subscriptions.ToArray())
            {
                if (subscriptions.Contains(subscription))
                {
                    subscription.Handler(message);
                }
            }
        }

        public void Publish() => Publish(default);

        private sealed class Subscription : IDisposable
        {
            private readonly DisposableEvent<T> owner;

            public Subscription(DisposableEvent<T> owner, Action<T> handler)
            {
                this.owner = owner;
                Handler = handler;
            }

            public Action<T> Handler { get; }

            public void Dispose() => owner.subscriptions.Remove(this);
        }
    }

    public class DisposableEvent : DisposableEvent<Void>
    {
    }
}

/*
 * Keeps an ordered list of registered instances of T and announces each change through events.
 * Registering appends, publishes OnRegister, then OnRegisterFirst if the list was empty, then the
 * new count. Unregistering mirrors this with OnUnregister, OnUnRegisterLast and the count. A
 * lazily created instance per T is reachable through Instance, and SetInstance can replace it.
 */
namespace Commons
{
    using DisposableEvents;
    using System;
    using System.Collections.Generic;

    public interface IRegistry<T>
    {
        IReadOnlyList<T> All { get; }
        /// <summary>
        /// A default interface member that is true while at least one instance is listed.
        /// </summary>
        bool Any => All.Count > 0;

        IEventSubscriber<int> OnCountChanged { get; }
        IEventSubscriber<T> OnRegister { get; }
        IEventSubscriber<T> OnRegisterFirst { get; }
        IEventSubscriber<T> OnUnregister { get; }
        IEventSubscriber<T> OnUnRegisterLast { get; }

        Registeration<T> Register(T instance);
        void Unregister(T instance);
    }
    public sealed class Registry<T> : IRegistry<T>
    {
        /// <summary>
        /// The field is static per closed generic type, so Registry&lt;A&gt; and Registry&lt;B&gt;
        /// hold separate instances.
        /// </summary>
        static Lazy<IRegistry<T>> instanceLazy = new(() => new Registry<T>());

        public static IRegistry<T> Instance => instanceLazy.Value;

        public IReadOnlyList<T> All => registered;

        public static void SetInstance(IRegistry<T> registry)
        {
            // Replaces the lazy wrapper itself, so Instance returns the given registry from now
            // on, even after the default one was already created.
            instanceLazy = new(() => { return registry; });
        }

        readonly List<T> registered = new();
        readonly DisposableEvent<int> onCountChanged = new();
        readonly DisposableEvent<T> onRegister = new();
        readonly DisposableEvent<T> onRegisterFirst = new();
        readonly DisposableEvent<T> onUnregister = new();
        readonly DisposableEvent<T> onUnRegisterLast = new();
        public IEventSubscriber<int> OnCountChanged => onCountChanged;
        public IEventSubscriber<T> OnRegister => onRegister;
        public IEventSubscriber<T> OnRegisterFirst => onRegisterFirst;
        public IEventSubscriber<T> OnUnregister => onUnregister;
        public IEventSubscriber<T> OnUnRegisterLast => onUnRegisterLast;

        public Registeration<T> Register(T instance)
        {
            // Duplicates are allowed. Adding the same instance twice lists it twice, and
            // OnRegisterFirst fires only when the count becomes 1.
            registered.Add(instance);
            onRegister.Publish(instance);

            if (registered.Count == 1)
                onRegisterFirst.Publish(instance);

            // The count is published after the per-instance events; for example, a third
            // registration publishes OnRegister and then 3.
            onCountChanged.Publish(registered.Count);
            return new Registeration<T>(this, instance);
        }

        public void Unregister(T instance)
        {
            // Remove drops only the first occurrence, so an instance registered twice needs two
            // calls. An instance that is not listed changes nothing and publishes nothing.
            if (!registered.Remove(instance))
                return;
            onUnregister.Publish(instance);

            // Removing the only entry publishes OnUnregister, then OnUnRegisterLast, then a count
            // of 0.
            if (registered.Count == 0)
                onUnRegisterLast.Publish(instance);

            onCountChanged.Publish(registered.Count);
        }


    }
}

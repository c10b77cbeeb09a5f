/*
 * Pairs a registry with an instance and hands out an IDisposable whose disposal calls Unregister
 * on that registry.
 */
using System;

namespace Commons
{
    public readonly record struct Registeration<T>(IRegistry<T> Registry, T Instance)
    {
        /// <summary>
        /// Unregisters the argument passed here, which need not be the stored Instance.
        /// </summary>
        public IDisposable GetUnregisterDisposable(T instance) =>
            new UnregisterDisposable(registry: Registry, instance: instance);

        private class UnregisterDisposable : IDisposable
        {
            private readonly T instance;
            private readonly IRegistry<T> registry;

            public UnregisterDisposable(IRegistry<T> registry, T instance)
            {
                this.registry = registry;
                this.instance = instance;
            }

            /// <summary>
            /// No disposed flag is kept, so each Dispose call unregisters again.
            /// </summary>
            public void Dispose() => registry.Unregister(instance);
        }
    }
}

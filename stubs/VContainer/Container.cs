// Stand-in for VContainer's container: registrations, singletons made through their public constructors, and [Inject] methods.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace VContainer
{
    public enum Lifetime
    {
        Singleton
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class InjectAttribute : Attribute
    {
    }

    public class PreserveAttribute : Attribute
    {
    }

    public interface IObjectResolver
    {
        T Resolve<T>();
    }

    public interface IContainerBuilder
    {
        RegistrationBuilder Register<T>(Lifetime lifetime);
        RegistrationBuilder RegisterInstance<T>(T instance);
        RegistrationBuilder RegisterEntryPoint<T>();
        void RegisterBuildCallback(Action<IObjectResolver> callback);
    }

    public class RegistrationBuilder
    {
        internal readonly Type implementation;
        internal readonly List<Type> services = new();
        internal readonly bool entryPoint;
        internal object instance;

        internal RegistrationBuilder(Type implementation, object instance, bool entryPoint)
        {
            this.implementation = implementation;
            this.instance = instance;
            this.entryPoint = entryPoint;
        }

        public RegistrationBuilder As<TInterface>()
        {
            services.Add(typeof(TInterface));
            return this;
        }

        public RegistrationBuilder AsSelf()
        {
            services.Add(implementation);
            return this;
        }
    }

    internal sealed class Container : IContainerBuilder, IObjectResolver, IDisposable
    {
        private readonly List<RegistrationBuilder> registrations = new();
        private readonly List<Action<IObjectResolver>> buildCallbacks = new();
        private readonly List<object> made = new();

        /// <summary>
        /// The lifetime argument is ignored: every registration is made at most once and then
        /// shared.
        /// </summary>
        public RegistrationBuilder Register<T>(Lifetime lifetime) => Add(new RegistrationBuilder(typeof(T), null, false));

        public RegistrationBuilder RegisterInstance<T>(T instance) => Add(new RegistrationBuilder(typeof(T), instance, false));

        public RegistrationBuilder RegisterEntryPoint<T>() => Add(new RegistrationBuilder(typeof(T), null, true));

        public void RegisterBuildCallback(Action<IObjectResolver> callback) => buildCallbacks.Add(callback);

        private RegistrationBuilder Add(RegistrationBuilder registration)
        {
            registrations.Add(registration);
            return registration;
        }

        public IEnumerable<object> EntryPoints => registrations.Where(r => r.entryPoint).Select(Instance);

        public void Build() => buildCallbacks.ForEach(callback => callback(this));

        public T Resolve<T>() => (T)Resolve(typeof(T));

        private object Resolve(Type service)
        {
            var registration = registrations.LastOrDefault(r => r.services.Contains(service));
            return registration == null
                ? throw new InvalidOperationException($"No registration for {service.FullName}")
                : Instance(registration);
        }

        /// <summary>
        /// A singleton is made once, through the public constructor with the most parameters,
        /// each resolved in turn.
        /// </summary>
        private object Instance(RegistrationBuilder registration)
        {
            if (registration.instance == null)
            {
                var constructor = registration.implementation.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
                registration.instance = constructor.Invoke(constructor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray());
                made.Add(registration.instance);
            }

            return registration.instance;
        }

        public void Inject(object target)
        {
            // Only [Inject] methods are called here, a derived type's before its base's;
            // VContainer also injects [Inject] fields, properties and constructors.
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                foreach (var method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic |
                                                       BindingFlags.DeclaredOnly).Where(m => m.IsDefined(typeof(InjectAttribute))))
                {
                    method.Invoke(target, method.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray());
                }
            }
        }

        public void Dispose() => made.OfType<IDisposable>().ToList().ForEach(d => d.Dispose());
    }
}

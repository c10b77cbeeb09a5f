// Stand-in for VContainer.Unity: the LifetimeScope component that builds the container and runs its entry points.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VContainer.Unity
{
    public interface IStartable
    {
        void Start();
    }

    public interface ITickable
    {
        void Tick();
    }

    public class LifetimeScope : MonoBehaviour
    {
        public List<GameObject> autoInjectGameObjects = new();

        private Container container;

        protected virtual void Configure(IContainerBuilder builder)
        {
        }

        /// <summary>
        /// Builds the container, runs the build callbacks in the order registered, then injects the
        /// components under autoInjectGameObjects.
        /// </summary>
        private void Awake()
        {
            container = new Container();
            Configure(container);
            container.Build();
            foreach (var gameObject in autoInjectGameObjects)
            {
                foreach (var component in gameObject.GetComponentsInChildren<MonoBehaviour>(true))
                {
                    container.Inject(component);
                }
            }
        }

        /// <summary>
        /// Entry points are made here on first enumeration in Start, whereas VContainer makes them
        /// while building the container in Awake.
        /// </summary>
        private void Start() => EachEntryPoint<IStartable>(startable => startable.Start());

        private void Update() => EachEntryPoint<ITickable>(tickable => tickable.Tick());

        private void OnDestroy() => container?.Dispose();

        private void EachEntryPoint<T>(Action<T> call)
        {
            foreach (var entryPoint in container.EntryPoints)
            {
                try
                {
                    if (entryPoint is T typed)
                    {
                        call(typed);
                    }
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                }
            }
        }
    }
}

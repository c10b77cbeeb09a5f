// Stand-in for the engine's player loop. Engine.RunFrame is this stand-in's own call, not Unity's: the host calls it once a frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.InputSystem;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Engine
    {
        internal static readonly List<GameObject> roots = new();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new();
        private static List<Func<bool>> steps = new();

        /// <summary>
        /// Runs one frame: Start where due, then Update of every active, enabled behaviour, then the
        /// pending delays and tweens; the frame's input ends, and a scene load asked for in it
        /// happens last.
        /// </summary>
        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            var behaviours = ActiveObjects().SelectMany(o => o.components).OfType<Behaviour>().ToArray();
            foreach (var behaviour in behaviours.Where(b => !b.started && Running(b)))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }

            foreach (var behaviour in behaviours.Where(b => b.started && Running(b)))
            {
                Send(behaviour, "Update");
            }

            var due = steps;
            steps = new List<Func<bool>>();
            foreach (var step in due)
            {
                try
                {
                    if (!step())
                    {
                        steps.Add(step);
                    }
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                }
            }

            ButtonControl.EndFrame();
            SceneManagement.SceneManager.LoadPending();
        }

        /// <summary>
        /// Calls progress with the fraction of the time passed each frame, and done in the first
        /// frame in which that much game time has passed.
        /// </summary>
        internal static void Schedule(float seconds, Action<float> progress, Action done)
        {
            var elapsed = 0f;
            steps.Add(() =>
            {
                elapsed += Time.deltaTime;
                var finished = elapsed >= seconds - 1e-4f;
                progress?.Invoke(finished ? 1f : elapsed / seconds);
                if (finished)
                {
                    done?.Invoke();
                }

                return finished;
            });
        }

        /// <summary>
        /// Destroys every object of the scene and drops the delays and tweens still pending.
        /// </summary>
        internal static void ClearScene()
        {
            roots.ToList().ForEach(Object.Destroy);
            steps.Clear();
        }

        internal static IEnumerable<GameObject> ActiveObjects() =>
            roots.ToList().SelectMany(r => r.Hierarchy(o => o.activeSelf)).OfType<Transform>().Select(t => t.gameObject);

        private static bool Running(Behaviour behaviour) =>
            behaviour.enabled && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy;

        internal static void Enable(Component component)
        {
            if (!component.awoken)
            {
                component.awoken = true;
                Send(component, "Awake");
            }

            if (component is Behaviour { enabled: true } && !component.enabledNow && component.gameObject.activeInHierarchy)
            {
                component.enabledNow = true;
                Send(component, "OnEnable");
            }
        }

        internal static void Disable(Component component)
        {
            if (component.enabledNow)
            {
                component.enabledNow = false;
                Send(component, "OnDisable");
            }
        }

        internal static void Destroyed(Component component)
        {
            if (component.awoken)
            {
                Send(component, "OnDestroy");
            }
        }

        /// <summary>
        /// Calls a message method by name as Unity does: private or public, the most derived
        /// class's first; an exception is logged and the frame goes on.
        /// </summary>
        private static void Send(Component component, string message)
        {
            var key = (component.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
            {
                for (var type = component.GetType(); method == null && type != null; type = type.BaseType)
                {
                    method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic |
                                                     BindingFlags.DeclaredOnly, Type.EmptyTypes);
                }

                messages[key] = method;
            }

            try
            {
                method?.Invoke(component, null);
            }
            catch (TargetInvocationException exception)
            {
                Debug.LogException(exception.InnerException);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single
    }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        private static Scene activeScene;
        private static string pendingScene;

        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>
        /// As in Unity, the load happens at the end of the frame in which it is asked for.
        /// </summary>
        public static void LoadScene(string sceneName) => pendingScene = sceneName;

        public static Scene GetActiveScene() => activeScene;

        internal static void LoadPending()
        {
            if (pendingScene == null)
            {
                return;
            }

            Engine.ClearScene();
            activeScene = new Scene { name = pendingScene };
            pendingScene = null;
            sceneLoaded?.Invoke(activeScene, LoadSceneMode.Single);
        }
    }
}

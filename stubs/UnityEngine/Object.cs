// Stand-in for UnityEngine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject and Instantiate's cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; } = "";

        public override string ToString() => $"{name} ({GetType().FullName})";

        public override bool Equals(object other) => base.Equals(other);

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// As in Unity, a destroyed object compares equal to null.
        /// </summary>
        public static bool operator ==(Object left, Object right) =>
            ReferenceEquals(left, right) || (IsNull(left) && IsNull(right));

        public static bool operator !=(Object left, Object right) => !(left == right);

        private static bool IsNull(Object obj) => obj is null || obj.destroyed;

        public static T Instantiate<T>(T original) where T : Object => Clone(original, null, true);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Clone(original, parent, false);

        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object =>
            Clone(original, parent, instantiateInWorldSpace);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Clone(original, null, true, position, rotation);

        public static void Destroy(Object obj)
        {
            // Any other object is ignored here, and a GameObject goes at once. Unity also destroys
            // components and assets, and waits until the end of the frame.
            if (obj is GameObject gameObject && !gameObject.destroyed)
            {
                gameObject.DestroyHierarchy();
            }
        }

        /// <summary>
        /// Every component gets a fresh instance whose serialized fields are copied from the
        /// original's; references into the cloned hierarchy are pointed at the clones.
        /// </summary>
        private static T Clone<T>(T original, Transform parent, bool worldSpace, Vector3? position = null,
            Quaternion? rotation = null) where T : Object
        {
            // Only a GameObject or a component can be cloned here, and a ScriptableObject fails
            // this cast, while Unity's Instantiate clones it.
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var copy = CopyObjects(source, map);
            foreach (var (from, to) in map.Where(p => p.Key is Component && p.Key is not Transform).ToArray())
            {
                CopySerializedFields(from, to, map);
            }

            copy.name = source.name + "(Clone)";
            copy.transform.SetParent(parent, false);
            if (worldSpace)
            {
                copy.transform.position = position ?? source.transform.position;
            }

            // The clone keeps the source's local rotation even in world space, so under a rotated
            // parent it loses the world rotation that Unity keeps.
            copy.transform.localRotation = rotation ?? copy.transform.localRotation;
            copy.WakeIfActive();
            return (T)map[original];
        }

        private static GameObject CopyObjects(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag };
            copy.activeSelf = source.activeSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (var component in source.components.Where(c => c is not Transform))
            {
                map[component] = copy.Attach(component.GetType(), fillDefaults: false);
            }

            foreach (var child in source.transform.children)
            {
                CopyObjects(child.gameObject, map).transform.SetParent(copy.transform, false);
            }

            return copy;
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (; type != null && type != typeof(Object) && type != typeof(object); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public |
                                                     BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute)) && (field.IsPublic ||
                            field.IsDefined(typeof(SerializeField)) || field.IsDefined(typeof(SerializeReference))))
                    {
                        yield return field;
                    }
                }
            }
        }

        private static void CopySerializedFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (var field in SerializedFields(from.GetType()))
            {
                field.SetValue(to, CopyValue(field.GetValue(from), map));
            }
        }

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object obj:
                    return map.TryGetValue(obj, out var clone) ? clone : obj;
                // Unity does not serialize delegate fields, so its clones get none of the
                // original's delegates, while this stub copies each one, bound to its target's
                // clone.
                case Delegate call:
                    return Delegate.CreateDelegate(call.GetType(), CopyTarget(call.Target, map), call.Method);
                case Array array:
                    var arrayCopy = (Array)array.Clone();
                    for (var i = 0; i < array.Length; i++)
                    {
                        arrayCopy.SetValue(CopyValue(array.GetValue(i), map), i);
                    }

                    return arrayCopy;
                case IList list when value.GetType().IsGenericType:
                    var listCopy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list)
                    {
                        listCopy.Add(CopyValue(item, map));
                    }

                    return listCopy;
            }

            // A value of a type that is neither handled above nor [Serializable] is shared with
            // the clone here, while Unity leaves such a field out and copies nothing.
            if (!IsSerializableClass(value.GetType()))
            {
                return value;
            }

            var copy = Activator.CreateInstance(value.GetType(), true);
            CopySerializedFields(value, copy, map);
            return copy;
        }

        /// <summary>
        /// A listener bound to an object of the hierarchy is bound to its clone; a closure is copied
        /// with the objects it captured pointed the same way.
        /// </summary>
        private static object CopyTarget(object target, Dictionary<object, object> map)
        {
            if (target is null or Object)
            {
                return CopyValue(target, map);
            }

            var copy = RuntimeHelpers.GetUninitializedObject(target.GetType());
            foreach (var field in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                field.SetValue(copy, CopyValue(field.GetValue(target), map));
            }

            return copy;
        }

        private static bool IsSerializableClass(Type type) =>
            type.IsClass && !type.IsAbstract && type != typeof(string) && !typeof(Delegate).IsAssignableFrom(type) &&
            type.IsDefined(typeof(SerializableAttribute), false);

        /// <summary>
        /// As after Unity's deserialisation, a serialized array, list or [Serializable] class field
        /// is never null.
        /// </summary>
        internal static void FillSerializedDefaults(object target)
        {
            foreach (var field in SerializedFields(target.GetType()))
            {
                var type = field.FieldType;
                if (field.GetValue(target) != null || field.IsDefined(typeof(SerializeReference)))
                {
                    continue;
                }

                if (type.IsArray)
                {
                    field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                }
                else if ((type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) || IsSerializableClass(type))
                {
                    var value = Activator.CreateInstance(type, true);
                    FillSerializedDefaults(value);
                    field.SetValue(target, value);
                }
            }
        }

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.ActiveObjects().SelectMany(o => o.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new();

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = (Transform)Attach(typeof(Transform), false);
            Engine.roots.Add(this);
        }

        public string tag { get; set; } = "Untagged";
        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy =>
            !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == activeSelf)
            {
                return;
            }

            var wasActive = activeInHierarchy;
            activeSelf = value;
            if (value)
            {
                WakeIfActive();
            }
            else if (wasActive)
            {
                Hierarchy(h => h.activeSelf).ForEach(c => Engine.Disable(c));
            }
        }

        public T AddComponent<T>() where T : Component => (T)Attach(typeof(T), true);

        internal Component Attach(Type type, bool fillDefaults)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            if (fillDefaults)
            {
                FillSerializedDefaults(component);
                if (activeInHierarchy)
                {
                    Engine.Enable(component);
                }
            }

            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInParent<T>()
        {
            // Inactive objects are searched here too, while Unity's GetComponentInParent skips
            // them unless includeInactive is true.
            for (var current = transform; current != null; current = current.parent)
            {
                if (current.GetComponent<T>() is { } found)
                {
                    return found;
                }
            }

            return default;
        }

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            Hierarchy(o => includeInactive || o.activeSelf).OfType<T>().ToArray();

        /// <summary>
        /// Components of this object and its descendants, depth first, through the objects the
        /// filter lets in.
        /// </summary>
        internal List<Component> Hierarchy(Func<GameObject, bool> through)
        {
            var found = new List<Component>();
            if (through(this))
            {
                found.AddRange(components);
                foreach (var child in transform.children.ToArray())
                {
                    found.AddRange(child.gameObject.Hierarchy(through));
                }
            }

            return found;
        }

        internal void WakeIfActive()
        {
            if (activeInHierarchy)
            {
                Hierarchy(o => o.activeSelf).ForEach(c => Engine.Enable(c));
            }
        }

        internal void DestroyHierarchy()
        {
            var all = Hierarchy(_ => true);
            if (activeInHierarchy)
            {
                Hierarchy(o => o.activeSelf).ForEach(c => Engine.Disable(c));
            }

            all.ForEach(c => Engine.Destroyed(c));
            transform.SetParent(null, false);
            Engine.roots.Remove(this);
            foreach (var component in all)
            {
                component.destroyed = true;
                component.gameObject.destroyed = true;
            }
        }
    }

    public class Component : Object
    {
        internal bool awoken;
        internal bool started;
        internal bool enabledNow;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting this only flips a flag here. Unity also sends OnEnable or OnDisable at once.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            // No Awake or OnEnable reaches the new asset here, though Unity's CreateInstance sends
            // both.
            var asset = (T)Activator.CreateInstance(typeof(T), true);
            FillSerializedDefaults(asset);
            return asset;
        }
    }
}

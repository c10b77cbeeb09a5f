// Stand-in for UnityEngine.Transform: a parent and children, with a world position that is the parent's plus the local one.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new();

        public Transform parent { get; private set; }
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            // Unlike Unity, parent rotation and scale are ignored: world position is the plain sum
            // of local positions, and rotation is just the local one.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Quaternion rotation
        {
            get => localRotation;
            set => localRotation = value;
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            var world = position;
            if (parent != null)
            {
                parent.children.Remove(this);
            }
            else
            {
                Engine.roots.Remove(gameObject);
            }

            parent = newParent;
            if (parent != null)
            {
                parent.children.Add(this);
            }
            else if (!gameObject.destroyed)
            {
                Engine.roots.Add(gameObject);
            }

            if (worldPositionStays)
            {
                position = world;
            }
        }
    }
}

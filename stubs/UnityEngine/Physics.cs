// Stand-in for UnityEngine's camera and physics: an orthographic camera looking along +z and ray casts against box colliders.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private const float PixelsPerUnit = 100f;
        /// <summary>
        /// Unlike Unity, which uses the camera's own screen size, projection and rotation, this
        /// stub fixes a 1920 by 1080 screen at 100 pixels per unit and always casts along +z.
        /// </summary>
        private static readonly Vector3 ScreenCentre = new(960f, 540f);

        /// <summary>
        /// The first enabled camera tagged MainCamera among the active objects, or null.
        /// </summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera");

        public Ray ScreenPointToRay(Vector3 position)
        {
            var offset = (position - ScreenCentre) * (1f / PixelsPerUnit);
            return new Ray(new Vector3(transform.position.x + offset.x, transform.position.y + offset.y, transform.position.z),
                new Vector3(0f, 0f, 1f));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var offset = (position - transform.position) * PixelsPerUnit;
            return new Vector3(ScreenCentre.x + offset.x, ScreenCentre.y + offset.y, position.z - transform.position.z);
        }
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }

        public Vector3 origin { get; }
        public Vector3 direction { get; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public static class Physics
    {
        /// <summary>
        /// Hits the nearest enabled box collider of an active object, each an axis-aligned box at
        /// its transform's position.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            foreach (var box in Object.FindObjectsOfType<BoxCollider>().Where(b => b.enabled))
            {
                var centre = box.transform.position + box.center;
                float near = 0f, far = float.MaxValue;
                for (var axis = 0; axis < 3 && near <= far; axis++)
                {
                    // Unlike Unity, the box ignores transform scale and rotation, and a ray that
                    // starts inside it hits at distance 0 instead of missing.
                    float low = centre[axis] - box.size[axis] / 2f, high = centre[axis] + box.size[axis] / 2f;
                    float origin = ray.origin[axis], direction = ray.direction[axis];
                    if (direction == 0f)
                    {
                        near = origin < low || origin > high ? float.MaxValue : near;
                        continue;
                    }

                    float enter = (low - origin) / direction, exit = (high - origin) / direction;
                    near = System.Math.Max(near, System.Math.Min(enter, exit));
                    far = System.Math.Min(far, System.Math.Max(enter, exit));
                }

                if (near <= far && (hitInfo.collider == null || near < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { collider = box, distance = near };
                }
            }

            return hitInfo.collider != null;
        }
    }
}

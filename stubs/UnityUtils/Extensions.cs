// Stand-in for UnityUtils' extension methods: Vector3.With, ForEach and picking a random element.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityUtils
{
    public static class VectorExtensions
    {
        public static Vector3 With(this Vector3 vector, float? x = null, float? y = null, float? z = null) =>
            new(x ?? vector.x, y ?? vector.y, z ?? vector.z);
    }

    public static class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> sequence, Action<T> action)
        {
            foreach (var item in sequence)
            {
                action(item);
            }
        }

        /// <summary>
        /// Picks with UnityEngine.Random, so a seed repeats the pick.
        /// </summary>
        public static T Random<T>(this IList<T> list) => list[UnityEngine.Random.Range(0, list.Count)];
    }
}

// Stand-in for UnityEngine's value types and helpers: Vector2, Vector3, Quaternion, Color, Mathf, Random, Debug.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0f);
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z = 0f)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new(0f, 0f, 0f);
        public static Vector3 one => new(1f, 1f, 1f);

        /// <summary>
        /// Any index other than 0 or 1 gives z here, where Unity throws for an index outside 0 to
        /// 2.
        /// </summary>
        public float this[int index] => index switch { 0 => x, 1 => y, _ => z };

        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);

        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Quaternion
    {
        public float w;

        public static Quaternion identity => new() { w = 1f };
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new(1f, 1f, 1f);
        public static Color yellow => new(1f, 0.92156863f, 0.015686275f);

        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);

        /// <summary>
        /// Halves round to the even neighbour, as in Unity: 2.5 gives 2.
        /// </summary>
        public static int RoundToInt(float f) => (int)Math.Round(f, MidpointRounding.ToEven);

        public static bool Approximately(float a, float b) =>
            Math.Abs(b - a) < Math.Max(1E-06f * Math.Max(Math.Abs(a), Math.Abs(b)), float.Epsilon * 8f);
    }

    public static class Random
    {
        private static System.Random generator = new();

        /// <summary>
        /// NextDouble never returns 1, while Unity's Random.value can.
        /// </summary>
        public static float value => (float)generator.NextDouble();

        /// <summary>
        /// The maximum is exclusive.
        /// </summary>
        public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);

        public static void InitState(int seed) => generator = new System.Random(seed);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        /// <summary>
        /// The context object is ignored here, while Unity uses it to point at the object in the
        /// editor.
        /// </summary>
        public static void Log(object message, Object context) => Log(message);

        public static void LogWarning(object message) => Console.WriteLine($"Warning: {message}");

        public static void LogWarning(object message, Object context) => LogWarning(message);

        public static void LogError(object message) => Console.WriteLine($"Error: {message}");

        public static void LogError(object message, Object context) => LogError(message);

        public static void LogException(Exception exception) => Console.WriteLine($"Exception: {exception}");
    }
}

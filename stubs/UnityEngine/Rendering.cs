// Stand-in for UnityEngine's rendering, animation and sound: components that keep what they are given, drawing and playing nothing.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    internal static class NameIds
    {
        private static readonly Dictionary<string, int> ids = new();
        private static readonly Dictionary<int, string> names = new();

        public static int Id(string name)
        {
            if (!ids.TryGetValue(name, out var id))
            {
                // Unlike Unity, which hashes the name, ids here are 1, 2, 3 in order of first use,
                // and Animator.StringToHash and Shader.PropertyToID share one table.
                ids[name] = id = ids.Count + 1;
                names[id] = name;
            }

            return id;
        }

        public static string Name(int id) => names.GetValueOrDefault(id, id.ToString());
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// The stand-in's own record of the last trigger set, for the host to show.
        /// </summary>
        public string lastTrigger { get; private set; }

        public static int StringToHash(string name) => NameIds.Id(name);

        public void SetTrigger(string name) => lastTrigger = name;

        public void SetTrigger(int id) => lastTrigger = NameIds.Name(id);
    }

    public static class Shader
    {
        public static int PropertyToID(string name) => NameIds.Id(name);
    }

    public class Material : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class MaterialPropertyBlock
    {
        private readonly Dictionary<int, float> floats = new();

        public float GetFloat(int nameID) => floats.GetValueOrDefault(nameID);

        public void SetFloat(int nameID, float value) => floats[nameID] = value;

        internal void CopyTo(MaterialPropertyBlock other)
        {
            other.floats.Clear();
            foreach (var (id, value) in floats)
            {
                other.floats[id] = value;
            }
        }
    }

    public class SkinnedMeshRenderer : Component
    {
        public Material[] materials;
        private readonly Dictionary<int, MaterialPropertyBlock> blocks = new();

        public void SetPropertyBlock(MaterialPropertyBlock properties, int materialIndex)
        {
            properties.CopyTo(blocks[materialIndex] = new MaterialPropertyBlock());
        }

        public void GetPropertyBlock(MaterialPropertyBlock properties, int materialIndex)
        {
            (blocks.GetValueOrDefault(materialIndex) ?? new MaterialPropertyBlock()).CopyTo(properties);
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioResource resource;

        public void Play() => Debug.Log($"{name} plays {resource?.name}");
    }
}

namespace UnityEngine.Audio
{
    public class AudioResource : Object
    {
    }
}

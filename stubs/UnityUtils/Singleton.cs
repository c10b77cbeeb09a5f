// Stand-in for UnityUtils' Singleton: a MonoBehaviour reachable through Instance while it is in the scene.
using UnityEngine;

namespace UnityUtils
{
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        public static T Instance { get; private set; }

        protected virtual void Awake() => Instance = this as T;

        protected virtual void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }
    }
}

// Stand-in for UnityEngine.Events: UnityEvent with its listeners called in order.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<in T0>(T0 arg0);

    public delegate void UnityAction<in T0, in T1>(T0 arg0, T1 arg1);

    [Serializable]
    public class UnityEvent
    {
        /// <summary>
        /// Being a serialized field here, runtime listeners are copied by Instantiate, while Unity
        /// copies only persistent listeners.
        /// </summary>
        [SerializeField] private List<UnityAction> calls = new();

        public void AddListener(UnityAction call) => calls.Add(call);

        public void Invoke()
        {
            foreach (var call in calls.ToArray())
            {
                call();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        [SerializeField] private List<UnityAction<T0>> calls = new();

        public void AddListener(UnityAction<T0> call) => calls.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (var call in calls.ToArray())
            {
                call(arg0);
            }
        }
    }
}

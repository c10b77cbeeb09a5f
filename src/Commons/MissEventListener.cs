/*
 * Relays each global OnMissEvent to an inspector-wired UnityEvent. It subscribes in Start and
 * disposes the subscription in OnDestroy, so the handler stops once the object is gone.
 */
namespace Commons
{
    using System;
    using DisposableEvents;
    using MainRunners;
    using UnityEngine;

    public class MissEventListener:MonoBehaviour
    {
        private IDisposable sub;
        public UnityEngine.Events.UnityEvent onMiss;
        private void Start()
        {
            sub = GlobalEventHub.GetSubscriber<OnMissEvent>().Subscribe(
                this,
                (s, e) => s.onMiss.Invoke()
            );
        }

        private void OnDestroy()
        {
            // The null-conditional covers an object destroyed before Start ever subscribed.
            sub?.Dispose();
        }
    }
}

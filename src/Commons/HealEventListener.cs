/*
 * Relays each global OnHealEvent to an inspector-wired UnityEvent. It subscribes in Start and
 * disposes the subscription in OnDestroy, so the handler stops once the object is gone.
 */
namespace Commons
{
    using System;
    using DisposableEvents;
    using MainRunners;
    using UnityEngine;

    public class HealEventListener : MonoBehaviour
    {
        private IDisposable sub;
        public UnityEngine.Events.UnityEvent onHeal;
        private void Start()
        {
            sub = GlobalEventHub.GetSubscriber<OnHealEvent>().Subscribe(
                this,
                (s, e) => s.onHeal.Invoke()
            );
        }

        private void OnDestroy()
        {
            // The null-conditional covers an object destroyed before Start ever subscribed.
            sub?.Dispose();
        }
    } 
}

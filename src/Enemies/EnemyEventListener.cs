/*
 * Bridges an enemy's health events and its own event hub to inspector-wired UnityEvents, so scene
 * objects can react to initialization, damage, death, health changes, executed actions and
 * highlighting. On enable it finds the EnemyContainer on this object or a parent and subscribes
 * each UnityEvent through that container. All subscriptions are bundled into one disposable, which
 * disabling or destroying the object disposes.
 */
namespace Enemies
{
    using DisposableEvents;
    using DisposableEvents.Disposables;
    using Events = UnityEngine.Events;
    using System;
    using UnityEngine;
    using DamageSystem;

    public class EnemyEventListener : MonoBehaviour
    {
        [SerializeField] private Events.UnityEvent<EnemyContainer> onInitialized = new();
        [SerializeField] private Events.UnityEvent<DamageData> onTakeDamage = new();
        [SerializeField] private Events.UnityEvent onDeath = new();
        [SerializeField] private Events.UnityEvent<float> onHealthChanged = new();
        [SerializeField] private Events.UnityEvent<IEnemyAction> onExecuteAction = new();
        [SerializeField] private Events.UnityEvent<bool> onHighlight = new();

        private IDisposable subscriptions; 
        
        /// <summary>
        /// Each enable subscribes afresh and overwrites the stored bundle; OnDisable has disposed
        /// the previous bundle before any re-enable.
        /// </summary>
        private void OnEnable() => SubscribeEvents();
        private void OnDisable() => subscriptions?.Dispose();

        private void SubscribeEvents()
        {
            var enemyContainer = GetComponentInParent<EnemyContainer>();
            // Without a container nothing is subscribed, so the UnityEvents never fire.
            if(enemyContainer == null)
            {   
                Debug.LogWarning("EnemyEventListener could not find an EnemyContainer in parent hierarchy.", this);
                return;
            }

            var eventHub = enemyContainer.EventHub;
            // The builder gathers every subscription, so one Dispose later releases them all.
            var builder = Disposable.CreateBuilder();

            // Subscribe to events and add them to the disposable builder
            enemyContainer.Health.OnCurrentHealthChanged
                .Subscribe(onHealthChanged, (ohc, health) => ohc.Invoke(health))
                .AddTo(ref builder);

            // Subscribe to events and add them to the disposable builder
            eventHub.GetSubscriber<OnEnemyInitializedEvent>()
                .Subscribe(onInitialized, (oi, _) => oi.Invoke(enemyContainer))
                .AddTo(ref builder);

            // Each UnityEvent is passed as subscription state and the handler unwraps the payload,
            // e.g. OnTakeDamageEvent hands over its DamageData; only the initialized handler
            // captures enemyContainer.
            eventHub.GetSubscriber<OnTakeDamageEvent>()
                .Subscribe(onTakeDamage, (otd, evt) => otd.Invoke(evt.DamageData))
                .AddTo(ref builder);

            eventHub.GetSubscriber<OnDeathEvent>()
                .Subscribe(onDeath, (od, _) => od.Invoke())
                .AddTo(ref builder);

            eventHub.GetSubscriber<OnExecuteAction>()
                .Subscribe(onExecuteAction, (oea, evt) => oea.Invoke(evt.Action))
                .AddTo(ref builder);

            eventHub.GetSubscriber<OnHighLight>()
                .Subscribe(onHighlight, (ohc, evt) => ohc.Invoke(evt.Highlight))
                .AddTo(ref builder);

            // The bundle is built only after all six subscriptions are added.
            subscriptions = builder.Build();
        }
        /// <summary>
        /// Unity calls OnDisable before OnDestroy for an enabled object, so this may reach a bundle
        /// that was already disposed.
        /// </summary>
        private void OnDestroy() => subscriptions?.Dispose();
    }
}

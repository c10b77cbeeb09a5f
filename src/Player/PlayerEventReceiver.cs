/*
 * Forwards global player events to UnityEvents wired in the inspector. Damage, heal, health
 * change, highlight and game over each invoke their matching UnityEvent with the event's payload.
 * The subscriptions open in Start and close in OnDestroy.
 */
using System;
using DisposableEvents;
using DisposableEvents.Disposables;
using MainRunners;
using UnityEngine;
using UnityEngine.Events;

namespace Player
{
    public class PlayerEventReceiver : MonoBehaviour
    {
        [SerializeField] private UnityEvent<int> onTakeDamage;
        [SerializeField] private UnityEvent<int> onHeal;
        [SerializeField] private UnityEvent<int> onHealthChanged;
        [SerializeField] private UnityEvent<bool> onHighlight;
        [SerializeField] private UnityEvent onDeath;
        
        private IDisposable subscriptions;
        
        private void Start()
        {
            // All five subscriptions go into one builder, so a single Dispose in OnDestroy removes
            // them together.
            var builder = Disposable.CreateBuilder();
            GlobalEventHub.GetSubscriber<OnPlayerDamagedEvent>().Subscribe(this, (s, e) => s.onTakeDamage.Invoke(e.DamageAmount)).AddTo(ref builder);
            GlobalEventHub.GetSubscriber<OnPlayerHealedEvent>().Subscribe(this, (s, e) => s.onHeal.Invoke(e.HealAmount)).AddTo(ref builder);
            // The cast truncates toward zero before forwarding, so a health value of 42.7 would
            // arrive as 42.
            GlobalEventHub.GetSubscriber<OnPlayerHealthChangedEvent>().Subscribe(this, (s, e) => s.onHealthChanged.Invoke((int)e.CurrentHealth)).AddTo(ref builder);
            GlobalEventHub.GetSubscriber<OnHighlightPlayer>().Subscribe(this, (s, e) => s.onHighlight.Invoke(e.Highlight)).AddTo(ref builder);
            GlobalEventHub.GetSubscriber<OnGameOverEvent>().Subscribe(this, (s, e) => s.onDeath.Invoke()).AddTo(ref builder);
            subscriptions = builder.Build();
        }

        private void OnDestroy()
        {
            // The null check is needed because OnDestroy can run on an object whose Start never
            // ran, leaving subscriptions unset.
            subscriptions?.Dispose();
        }
    }
}

/*
 * Keeps a health bar in step with the player's health. VContainer injection seeds the bar with the
 * current and max health, then Start subscribes to health-change events and passes each new value
 * to the bar.
 */
using DamageSystem;
using DisposableEvents;
using MainRunners;
using UnityEngine;
using VContainer;

namespace Player
{
    public class PlayerHealthBarController : MonoBehaviour
    {
        [SerializeField] private HealthBar healthBar;

        [Inject]
        private void Construct(PlayerState playerState)
        {
            
            Debug.Log($"Initialized PlayerHealthBarController with Health: {playerState.Health.Current}/{playerState.Health.Max}");
            healthBar.Initialize(playerState.Health.Max, playerState.Health.Current);
        }
        
        private void Start()
        {
            GlobalEventHub.GetSubscriber<OnPlayerHealthChangedEvent>()
                .Subscribe(this, (s, e) => s.healthBar.SetAmount(e.CurrentHealth));
        }
    }
}

/*
 * Runtime side of one enemy: it holds health, config and a per-enemy event hub, and applies
 * damage, heals and actions. Initialize must run first, since Mask, TakeDamage and ExecuteAction
 * read Config; it sets health to the configured maximum, registers the enemy in the global
 * registry and unregisters it when a death event is published.
 */
using Commons;
using DamageNumbersPro;
using DamageSystem;
using Cysharp.Threading.Tasks;
using DisposableEvents;
using MainRunners;
using Player;
using UnityEngine;
using UnityUtils;

namespace Enemies
{
    public class EnemyContainer : MonoBehaviour, IEnemy, IDamageable
    {
        /// <summary>
        /// The 10 holds only until Initialize, where SetMax resets both maximum and current to the
        /// config's MaxHealth.
        /// </summary>
        public readonly Health Health = new Health(10);
        public IEventHub<IEnemyEvent> EventHub { get; } = new EventHub<IEnemyEvent>();

        public MaskAsset Mask => Config.Mask;
        public EnemyConfig Config { get; private set; }
        public bool IsAlive => Health.Current > 0;
        /// <summary>
        /// Damage numbers appear 3 units above the enemy's origin, and VFX 2.5 units above it.
        /// </summary>
        public Vector3 DamageNumberPosition => transform.position.With(y: transform.position.y + 3);
        public Vector3 VFXPosition => transform.position.With(y: transform.position.y + 2.5f);

        public void Initialize(EnemyConfig config)
        {
            Config = config;
            Health.SetMax(config.MaxHealth);
            Registry<IEnemy>.Instance.Register(this);

            EventHub.GetSubscriber<OnDeathEvent>().Subscribe(this, (enm, _) =>
            {
                Registry<IEnemy>.Instance.Unregister(enm);
            });

            EventHub.GetPublisher<OnEnemyInitializedEvent>().Publish(new OnEnemyInitializedEvent(this));

            Debug.Log($"Initialized EnemyContainer with config: {config.name}, Config health={config.MaxHealth}, actual health={Health.Current}", this);
        }

        public DamageFeedback TakeDamage(DamageData damage)
        {
            // Health and the shown number use the rounded amount, while the feedback returns the
            // unrounded one; RoundToInt rounds halves to even, so 7.5 gives 8 and 6.5 gives 6.
            int damageAmount = Mathf.RoundToInt(damage.DamageAmount);

            // A dodge leaves health untouched and reports zero damage and no death.
            if (UnityEngine.Random.value < Config.DodgeChance)
            {
                Debug.Log($"Enemy {Config.name} dodged the attack!");
                GlobalEventHub.GetPublisher<OnMissEvent>().Publish(default);
                DamageNumberPlayer.Instance?.PlayDodgeAtPosition(DamageNumberPosition);
                return new DamageFeedback(0f, false);
            }

            Health.Modify(-damageAmount);
            EventHub.GetPublisher<OnTakeDamageEvent>().Publish(new OnTakeDamageEvent(damage));

            // Health is clamped at 0, so each hit that leaves it at 0 publishes a death event,
            // including hits on an enemy already at 0.
            bool isDead = Health.Current <= 0;

            if (isDead)
            {
                EventHub.GetPublisher<OnDeathEvent>().Publish(default);
            }

            DamageNumberPlayer instance = DamageNumberPlayer.Instance;
            if (instance != null)
            {
                instance.PlayAtPosition(DamageNumberPosition, damageAmount, damage.IsCritical);
            }
            else
            {
                Debug.LogError($"DamageNumberPlayer instance is null");
            }

            return new DamageFeedback(damage.DamageAmount, isDead);
        }

        public UniTask ExecuteAction()
        {
            EventHub.GetPublisher<OnExecuteAction>().Publish(new OnExecuteAction(Config.Action));
            // The action event is published before the action begins, and the returned task
            // completes when the action finishes.
            return Config.Action.Execute(Config);
        }

        public void Highlight(bool highlight)
        {
            EventHub.GetPublisher<OnHighLight>().Publish(new OnHighLight(highlight));
        }

        public void Heal(float healAmount, bool isCritical = false)
        {
            // round the heal amount to the nearest int
            int healAmountInt = Mathf.RoundToInt(healAmount);
            // Health.Modify clamps the heal at the maximum, while the number shown is the full
            // rounded amount.
            Health.Modify(healAmountInt);
            GlobalEventHub.GetPublisher<OnHealEvent>().Publish(default);

            DamageNumberPlayer.Instance?.PlayHealAtPosition(DamageNumberPosition, healAmountInt, isCritical);
        }
    }
}

/*
 * Holds the player's health, selected skill index and equipped mask. It is both the target of
 * enemy damage and the source of the player's damage to enemies. The constructor wires the
 * subscriptions: a kill equips the killed enemy's mask, health changes are republished as events,
 * and hovering drives highlighting for the selected skill. Start, run by the container, equips the
 * initial mask and spawns the player prefab at the scene's PlayerPosition. Skills call
 * DealDamageTo, which raises the kill event and heals on a fatal hit. Enemy attacks arrive through
 * TakeDamage, which can dodge, lower health and end the game.
 */
using Commons;
using DamageSystem;
using DisposableEvents;
using Enemies;
using HCommons.Monads;
using MainRunners;
using System;
using UnityEngine;
using UnityUtils;
using VContainer;
using VContainer.Unity;

namespace Player
{
    [Preserve]
    public class PlayerState : IStartable, IDamageable
    {
        public readonly PlayerConfig Config;

        public readonly Health Health;
        public IPlayerSkill DefaultAttackSkill { get; private set; }
        public IMask EquippedMask { get; private set; } = null;
        public int SelectedSkillIndex { get; private set; }

        public float DamageMultiplier => Config.DamageMultiplier;

        private readonly IEventHub eventHub;
        private readonly IRegistry<IEnemy> enemyRegistry;
        private readonly GameManager gameManager;

        public PlayerState(PlayerConfig playerConfig, IPlayerInputHandler playerInputHandler,
            IEventHub eventHub, IRegistry<IEnemy> enemyRegistry, GameManager gameManager)
        {
            Config = playerConfig;
            this.eventHub = eventHub;
            this.enemyRegistry = enemyRegistry;
            this.gameManager = gameManager;

            Health = new Health(playerConfig.MaxHealth);
            DefaultAttackSkill = playerConfig.DefaultAttackSkill;

            playerInputHandler.OnSelectedSkillChanged.Subscribe(OnSelectedSkillChanged);

            // Each kill replaces the equipped mask with the killed enemy's mask through EquipMask,
            // which also starts the new mask's cooldowns fresh.
            eventHub.GetSubscriber<OnEnemyKilledEvent>().Subscribe(this,
                (s, e) => { s.EquipMask(e.Enemy.Mask); Debug.Log($"Enemy killed: {e.Enemy}"); });
            Health.OnCurrentHealthChanged.Subscribe(this,
                (s, h) => { s.eventHub.GetPublisher<OnPlayerHealthChangedEvent>().Publish(new(h)); });

            playerInputHandler.OnHover.Subscribe(this, (s, c) => s.OnHover(c));
        }

        private void OnHover(Collider collider)
        {
            // A null collider or any turn other than the player's clears every highlight on both
            // the enemies and the player.
            if (collider == null || !gameManager.IsPlayerTurn)
            {
                enemyRegistry.All.ForEach(e => e.Highlight(false));
                Singleton<PlayerModel>.Instance?.Highlight(false);
                eventHub.GetPublisher<OnHighlightPlayer>().Publish(new(false));
                return;
            }

            var selectedSkill = GetCurrentlySelectedSkill();

            // The Either holds either a cooldown-wrapped mask skill or the plain default attack.
            // Both sides answer TargetsPlayer, so the branch below works for all three slots.
            var targetsPlayer = selectedSkill.Match(
                skillWrapper => skillWrapper.TargetsPlayer,
                skill => skill.TargetsPlayer
            );

            if (targetsPlayer)
            {
                enemyRegistry.All.ForEach(e => e.Highlight(false));
                if (collider.TryGetComponent<PlayerHoverReceiver>(out var player))
                {
                    eventHub.GetPublisher<OnHighlightPlayer>().Publish(new(true));
                    Singleton<PlayerModel>.Instance?.Highlight(true);
                }
                else
                {
                    Singleton<PlayerModel>.Instance?.Highlight(false);
                    eventHub.GetPublisher<OnHighlightPlayer>().Publish(new(false));
                }
            }
            else
            {
                Singleton<PlayerModel>.Instance?.Highlight(false);
                eventHub.GetPublisher<OnHighlightPlayer>().Publish(new(false));

                // Hovering an enemy shows what the skill would hit. A wrapped skill on cooldown
                // only clears highlights, while the default attack has no cooldown and always
                // highlights.
                if (collider.TryGetComponent<EnemyClickReceiver>(out var receiver))
                {
                    var enemy = receiver.EnemyContainer;
                    selectedSkill.Switch(
                        skillWrapper =>
                        {
                            if (skillWrapper.CanBeUsed)
                            {
                                enemyRegistry.All.ForEach(e => e.Highlight(false));
                                skillWrapper.HighlightTargets(enemy);
                            }
                            else
                            {
                                enemyRegistry.All.ForEach(e => e.Highlight(false));
                            }
                        },
                        skill =>
                        {
                            enemyRegistry.All.ForEach(e => e.Highlight(false));
                            skill.HighlightTargets(enemy);
                        });
                }
                else
                {
                    enemyRegistry.All.ForEach(e => e.Highlight(false));
                }
            }
        }

        public Either<PlayerSkillWrapper, IPlayerSkill> GetCurrentlySelectedSkill()
        {
            // Index 0 is the default attack, 1 the mask skill and 2 the mask ultimate. Indices 1
            // and 2 read EquippedMask, which is null until Start equips the initial mask. Any
            // other index throws.
            return SelectedSkillIndex switch
            {
                0 => Either<PlayerSkillWrapper, IPlayerSkill>.FromRight(DefaultAttackSkill),
                1 => EquippedMask.Skill,
                2 => EquippedMask.Ultimate,
                _ => throw new ArgumentOutOfRangeException($"Invalid skill index: {SelectedSkillIndex}")
            };
        }

        public void EquipMask(MaskAsset maskAsset)
        {
            // Equipping the initial mask does not call SwapMask. Any other mask does, and that
            // call requires a MaskSwapperPlayer instance to exist.
            if (maskAsset != Config.InitialMask)
            {
                Singleton<MaskSwapperPlayer>.Instance.SwapMask(maskAsset.MaskType);
            }

            // A new mask instance is created on every call, so its cooldowns start fresh. The old
            // mask is disposed so its skill stops receiving turn-end events.
            var newMask = maskAsset.CreateMask();
            (EquippedMask as IDisposable)?.Dispose();
            EquippedMask = newMask;

            eventHub.GetPublisher<OnMaskChangedEvent>().Publish(new(maskAsset));

            Debug.Log("New Mask: " + newMask.Name);
        }

        private void OnSelectedSkillChanged(int skillIndex)
        {
            Debug.Log($"Selected skill {skillIndex}");
            SelectedSkillIndex = skillIndex;
        }

        public void Start()
        {
            // The mask is equipped before the PlayerPosition check, so skills and slot icons are
            // set even if spawning is skipped.
            EquipMask(Config.InitialMask);

            var playerPosition = Singleton<PlayerPosition>.Instance;
            if (playerPosition == null)
            {
                Debug.LogError("PlayerPosition instance not found in the scene.");
                return;
            }

            var newPlayer = UnityEngine.Object.Instantiate(
                Config.PlayerPrefab,
                playerPosition.transform);

            newPlayer.transform.position = playerPosition.transform.position;
            newPlayer.transform.rotation = playerPosition.transform.rotation;

            Debug.Log($"Spawned Player at {playerPosition.transform.position}", newPlayer);
        }

        public void DealDamageTo(IEnemy enemy, int damage, bool isCritical)
        {
            var feedback = enemy.TakeDamage(new DamageData(damage, isCritical, this));

            // Area and multi-hit skills call this once per hit. Killing two enemies in one area
            // attack therefore publishes two kill events and heals twice.
            if (feedback.IsFatal)
            {
                eventHub.GetPublisher<OnEnemyKilledEvent>().Publish(new(enemy));
                Heal(Config.HealOnKill);
            }
        }

        public DamageFeedback TakeDamage(DamageData damage)
        {
            // The damage is rounded first. RoundToInt sends halves to the even neighbour, so 2.5
            // becomes 2 and 3.5 becomes 4.
            int damageAmount = Mathf.RoundToInt(damage.DamageAmount);

            // The dodge is rolled before any health change. A dodge returns feedback for 0 damage
            // and publishes the miss event instead of the damage event.
            if (UnityEngine.Random.value < Config.DodgeChance)
            {
                Debug.Log("Player dodged the attack!");
                eventHub.GetPublisher<OnMissEvent>().Publish();

                Singleton<DamageNumberPlayer>.Instance?.PlayDodgeAtPosition(DamageNumberPos);

                return new(0);
            }

            Health.Modify(-damageAmount);

            // Fatality is read right after the change, so a hit that leaves health at exactly 0
            // counts as fatal. Die runs only after the hit has been published and its number
            // shown.
            var isFatal = Health.Current <= 0;

            eventHub.GetPublisher<OnPlayerDamagedEvent>().Publish(new(damageAmount));

            var damageNumberPlayer = Singleton<DamageNumberPlayer>.Instance;
            if (damageNumberPlayer != null)
            {
                if (Singleton<PlayerPosition>.Instance != null)
                {
                    damageNumberPlayer.PlayAtPosition(DamageNumberPos, damageAmount, damage.IsCritical);
                }
                else
                {
                    Debug.LogError("PlayerPosition instance is null");
                }
            }
            else
            {
                Debug.LogError("DamageNumberPlayer instance is null");
            }

            if (isFatal) Die();

            return new DamageFeedback(damageAmount, isFatal);
        }

        /// <summary>
        /// The trigger name is hashed once and reused for every death.
        /// </summary>
        private static readonly int s_die = Animator.StringToHash("Die");

        private void Die()
        {
            Singleton<PlayerModel>.Instance?.Animator.SetTrigger(s_die);
            gameManager.EndGame();
        }

        /// <summary>
        /// Both positions are offsets from PlayerPosition and are recomputed on each read: numbers
        /// appear 3.5 units above it, effects 0.5 to the side and 3 up. Without a PlayerPosition
        /// instance both fall back to the world origin.
        /// </summary>
        public static Vector3 DamageNumberPos => Singleton<PlayerPosition>.Instance != null
            ? Singleton<PlayerPosition>.Instance.transform.position
                .With(y: Singleton<PlayerPosition>.Instance.transform.position.y + 3.5f)
            : Vector3.zero;

        public static Vector3 VFXPosition => Singleton<PlayerPosition>.Instance != null
            ? Singleton<PlayerPosition>.Instance.transform.position
                .With(x: Singleton<PlayerPosition>.Instance.transform.position.x + 0.5f,
                    y: Singleton<PlayerPosition>.Instance.transform.position.y + 3f)
            : Vector3.zero;

        /// <summary>
        /// isCritical only changes how the heal number is shown. Both a heal event carrying the
        /// amount and a plain heal event are published.
        /// </summary>
        public void Heal(int amount, bool isCritical = false)
        {
            Health.Modify(amount);
            eventHub.GetPublisher<OnPlayerHealedEvent>().Publish(new(amount));
            eventHub.GetPublisher<OnHealEvent>().Publish();

            Singleton<DamageNumberPlayer>.Instance?.PlayHealAtPosition(DamageNumberPos, amount, isCritical);
        }
    }
}

/*
 * Serializable enemy action that waits a set delay, then rolls a miss, a critical hit and a damage
 * amount, and applies the damage to the player state taken from the global game resolver. A miss
 * publishes a global miss event, shows a miss number at the player's damage number position and
 * ends the action with no damage. The returned task completes only once the hit or the miss has
 * been handled.
 */
using System;
using Commons;
using Cysharp.Threading.Tasks;
using DamageSystem;
using DisposableEvents;
using LifetimeScopes;
using MainRunners;
using Player;
using UnityEngine;
using UnityUtils;
using VContainer;

namespace Enemies
{
    [Serializable]
    public class AttackEnemyAction : IEnemyAction
    {
        [SerializeField] private string animatorTriggerName = "Attack";

        [SerializeField] private float damageDelaySeconds = 1f;
        [SerializeField] private int damageMin = 4;
        [SerializeField] private int damageMax = 6;
        [SerializeField] private float missChance = 0f;
        [SerializeField] private float criticalChance = 0f;
        [SerializeField] private VFXType vfxType;

        public string AnimatorTriggerName => animatorTriggerName;

        public async UniTask Execute(EnemyConfig config)
        {
            // The player state is resolved before the delay, so GameScope's resolver must already
            // be set when the action starts.
            PlayerState playerState = GameScope.Resolver.Resolve<PlayerState>();

            await UniTask.Delay(TimeSpan.FromSeconds(damageDelaySeconds));

            if (UnityEngine.Random.value < missChance)
            {
                Debug.Log("Enemy attack missed!");
                GlobalEventHub.GetPublisher<OnMissEvent>().Publish(default);
                DamageNumberPlayer.Instance?.PlayMissAtPosition(PlayerState.DamageNumberPos);
                return;
            }

            bool isCritical = UnityEngine.Random.value < criticalChance;
            // The int overload of Random.Range excludes its max, hence the +1: the defaults 4..6
            // roll 4, 5 or 6 before the multiplier, e.g. 5 with multiplier 1.5 gives 7.5.
            float damage = UnityEngine.Random.Range(damageMin, damageMax + 1) * config.DamageMultiplier;

            if (isCritical)
            {
                // The doubling comes after the multiplier, so a roll of 5 at multiplier 1.5
                // becomes 15 on a critical hit.
                damage *= 2f;
            }

            playerState.TakeDamage(new DamageData(damage, isCritical));
            VFXPlayer.Instance?.PlayVFX(vfxType, PlayerState.VFXPosition);
        }
    }
}

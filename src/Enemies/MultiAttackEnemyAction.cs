/*
 * Serializable enemy action that waits an initial delay, then makes a set number of attacks on the
 * player, each rolling its own miss, critical hit and damage. Unlike AttackEnemyAction, a miss
 * only publishes a miss event and shows a miss number, and the attacks after it still follow.
 * Attacks are spaced by a millisecond interval, and the player state is resolved from the global
 * resolver at the start.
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
    public class MultiAttackEnemyAction : IEnemyAction
    {
        [SerializeField] private string animatorTriggerName = "Attack";

        [SerializeField] private float damageDelaySeconds = 1f;
        [SerializeField] private int damageMin = 1;
        [SerializeField] private int damageMax = 3;
        [SerializeField] private int attackCount = 3;
        [SerializeField] private int attackIntervalMilliseconds = 500;
        [SerializeField] private float missChance = 0f;
        [SerializeField] private float criticalChance = 0f;
        [SerializeField] private VFXType vfxType;

        public string AnimatorTriggerName => animatorTriggerName;

        public async UniTask Execute(EnemyConfig config)
        {
            PlayerState playerState = GameScope.Resolver.Resolve<PlayerState>();

            await UniTask.Delay(TimeSpan.FromSeconds(damageDelaySeconds));

            // With attackCount 0 or less the loop is skipped and only the initial delay passes.
            for (int i = 0; i < attackCount; i++)
            {
                if (UnityEngine.Random.value < missChance)
                {
                    Debug.Log("Enemy multi-attack missed!");
                    GlobalEventHub.GetPublisher<OnMissEvent>().Publish(default);
                    DamageNumberPlayer.Instance?.PlayMissAtPosition(PlayerState.DamageNumberPos);
                }
                else
                {
                    bool isCritical = UnityEngine.Random.value < criticalChance;
                    // Random.Range with ints excludes its max, hence the +1: the defaults 1..3 roll
                    // 1, 2 or 3 per hit.
                    float damage = UnityEngine.Random.Range(damageMin, damageMax + 1) * config.DamageMultiplier;

                    if (isCritical)
                    {
                        damage *= 2f;
                    }

                    playerState.TakeDamage(new DamageData(damage, isCritical));
                    VFXPlayer.Instance?.PlayVFX(vfxType, PlayerState.VFXPosition);
                }

                // There is no wait after the last hit, so with the defaults the action takes 1 s
                // plus two 500 ms gaps, about 2 s in all.
                if (i < attackCount - 1)
                {
                    await UniTask.Delay(attackIntervalMilliseconds);
                }
            }
        }
    }
}

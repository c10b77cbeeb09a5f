/*
 * Strikes attackCount times after a one-second pause, aiming each hit at a random living enemy, so
 * the same enemy can be hit more than once. The target argument only gates activation through the
 * null check. Each hit rolls a miss, then damage and a critical flag the same way as the area
 * attack. A landed hit goes to PlayerState.DealDamageTo and plays the effect at the enemy. Landed
 * hits are spaced by attackIntervalMilliseconds.
 */
using Commons;
using Cysharp.Threading.Tasks;
using DisposableEvents;
using Enemies;
using MainRunners;
using System;
using System.Linq;
using UnityEngine;
using UnityUtils;

namespace Player
{
    [Serializable]
    public class PlayerRandomTargetAttackSkill : IPlayerSkill
    {
        [SerializeField] private string animationTriggerName = "Attack";
        [SerializeField] private int damageMin = 3;
        [SerializeField] private int damageMax = 5;
        [SerializeField] private float criticalChance = 0.1f;
        [SerializeField] private int attackCount = 3;
        [SerializeField] private int attackIntervalMilliseconds = 300;
        [SerializeField] private float missChance;
        [SerializeField] private VFXType vfxType;

        public string AnimationTriggerName => animationTriggerName;

        public async UniTask Activate(IEnemy targetEnemy, PlayerState playerState)
        {
            if (targetEnemy == null)
            {
                Debug.LogError("Target enemy null during enemy targeting skill activation");
                return;
            }

            await UniTask.Delay(1000);

            for (var i = 0; i < attackCount; i++)
            {
                // Each hit picks from the enemies living at that moment; once none is left, the
                // remaining hits are not dealt.
                var aliveEnemies = Registry<IEnemy>.Instance.All.Where(e => e.IsAlive).ToArray();
                if (aliveEnemies.Length == 0)
                {
                    break;
                }

                var enemy = aliveEnemies.Random();

                if (UnityEngine.Random.value < missChance)
                {
                    Debug.Log("Player attack missed!");
                    GlobalEventHub.GetPublisher<OnMissEvent>().Publish();

                    Singleton<DamageNumberPlayer>.Instance?.PlayMissAtPosition(enemy.DamageNumberPosition);
                }
                else
                {
                    // This is the same inclusive 3 to 5 roll as the area attack, and a critical
                    // doubles the rolled value.
                    int amount = UnityEngine.Random.Range(damageMin, damageMax + 1);

                    bool isCritical = UnityEngine.Random.value < criticalChance;
                    if (isCritical)
                    {
                        amount *= 2;
                    }

                    playerState.DealDamageTo(enemy, amount, isCritical);
                    Singleton<VFXPlayer>.Instance?.PlayVFX(vfxType, enemy.VFXPosition);

                    // No pause follows the last hit, so 3 hits at 300 ms spread over 600 ms. The
                    // pause sits in the landed branch, so a miss is followed by the next hit at
                    // once.
                    if (i < attackCount - 1)
                    {
                        await UniTask.Delay(attackIntervalMilliseconds);
                    }
                }
            }
        }

        public void HighlightTargets(IEnemy targetEnemy)
        {
            Registry<IEnemy>.Instance.All.Where(e => e.IsAlive).ForEach(e => e.Highlight(true));
        }
    }
}

/*
 * Deals a damage roll to every living enemy after a one-second pause. The chosen target is only
 * required to be non-null and is not otherwise used. For each enemy it rolls a miss against
 * missChance separately; if the attack lands, it rolls a damage amount and a critical flag, passes
 * the hit to PlayerState.DealDamageTo and plays the configured effect at that enemy.
 * HighlightTargets marks every living enemy, which is the same set the attack will hit.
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
    public class PlayerAOEAttackSkill : IPlayerSkill
    {
        [SerializeField] private string animationTriggerName = "Attack";
        [SerializeField] private int damageMin = 3;
        [SerializeField] private int damageMax = 5;
        [SerializeField] private float criticalChance = 0.1f;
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

            // ToArray fixes the set of targets before any damage is dealt, so changes to the
            // registry during the loop do not change which enemies are hit.
            foreach (var enemy in Registry<IEnemy>.Instance.All.Where(e => e.IsAlive).ToArray())
            {
                if (UnityEngine.Random.value < missChance)
                {
                    Debug.Log("Player attack missed!");
                    GlobalEventHub.GetPublisher<OnMissEvent>().Publish();

                    Singleton<DamageNumberPlayer>.Instance?.PlayMissAtPosition(enemy.DamageNumberPosition);
                }
                else
                {
                    // The integer overload of Random.Range excludes its upper bound, hence the +1.
                    // With 3 and 5 the roll is 3, 4 or 5, and a critical doubles that to 6, 8 or
                    // 10.
                    int amount = UnityEngine.Random.Range(damageMin, damageMax + 1);

                    bool isCritical = UnityEngine.Random.value < criticalChance;
                    if (isCritical)
                    {
                        amount *= 2;
                    }

                    playerState.DealDamageTo(enemy, amount, isCritical);
                    Singleton<VFXPlayer>.Instance?.PlayVFX(vfxType, enemy.VFXPosition);
                }
            }
        }

        public void HighlightTargets(IEnemy targetEnemy)
        {
            Registry<IEnemy>.Instance.All.Where(e => e.IsAlive).ForEach(e => e.Highlight(true));
        }
    }
}

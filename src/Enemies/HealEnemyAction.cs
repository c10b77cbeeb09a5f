using System;
using System.Linq;
using Commons;
using Cysharp.Threading.Tasks;
using DisposableEvents;
using MainRunners;
using UnityEngine;
using UnityUtils;

namespace Enemies
{
    [Serializable]
    public class HealEnemyAction : IEnemyAction
    {
        [SerializeField] private string animatorTriggerName = "Attack";
        [SerializeField] private float healDelaySeconds = 1f;
        [SerializeField] private int healMin = 2;
        [SerializeField] private int healMax = 4;
        [SerializeField] private float healMissChance = 0.1f;
        [SerializeField] private float criticalChance = 0f;

        public string AnimatorTriggerName => animatorTriggerName;

        public async UniTask Execute(EnemyConfig config)
        {
            // The target is picked before the windup, so the windup VFX plays on the enemy that
            // gets healed; this throws when no enemy is alive.
            IEnemy targetEnemy = GetRandomAliveEnemy();
            VFXPlayer.Instance?.PlayVFX(VFXType.HealWindup, targetEnemy.VFXPosition);

            // Wait healDelaySeconds before healing
            await UniTask.Delay(TimeSpan.FromSeconds(healDelaySeconds));

            // Check for heal miss
            if (UnityEngine.Random.value < healMissChance)
            {
                Debug.Log("Enemy heal missed!");
                GlobalEventHub.GetPublisher<OnMissEvent>().Publish(default);
                DamageNumberPlayer.Instance?.PlayMissAtPosition(targetEnemy.DamageNumberPosition);
                return;
            }

            bool isCritical = UnityEngine.Random.value < criticalChance;
            // Heal size is scaled by the damage multiplier too; the int overload of Random.Range
            // excludes its max, hence the +1: the defaults 2..4 roll 2, 3 or 4.
            float healAmount = UnityEngine.Random.Range(healMin, healMax + 1) * config.DamageMultiplier;

            if (isCritical)
            {
                healAmount *= 2f;
            }

            targetEnemy.Heal(healAmount, isCritical);
            VFXPlayer.Instance?.PlayVFX(VFXType.HealBurst, targetEnemy.VFXPosition);
        }

        private IEnemy GetRandomAliveEnemy()
        {
            // Get all enemies from the Registry and filter alive ones
            IEnemy[] enemies = Registry<IEnemy>.Instance.All.Where(e => e.IsAlive).ToArray();

            if (enemies.Length == 0)
            {
                throw new InvalidOperationException("No alive enemies available.");
            }

            // Pick a random alive enemy
            int idx = UnityEngine.Random.Range(0, enemies.Length);
            return enemies[idx];
        }
    }
}

/*
 * An enemy-targeting skill. After a one-second wait it either misses, showing a miss number at the
 * enemy, or rolls random damage, doubled on a critical. A hit is dealt through the player state,
 * plays the configured effect at the enemy, and can heal the player by the same amount.
 * Highlighting lights up only the given enemy.
 */
using Commons;
using Cysharp.Threading.Tasks;
using DisposableEvents;
using Enemies;
using MainRunners;
using UnityEngine;
using UnityEngine.Serialization;
using UnityUtils;

namespace Player
{
    [System.Serializable]
    public class PlayerSingleTargetAttackSkill : IPlayerSkill
    {
        [SerializeField] private string animationTriggerName = "Attack";
        [SerializeField] private int damageMin = 3;
        [SerializeField] private int damageMax = 5;
        [SerializeField] private float missChance;
        [SerializeField] private float criticalChance = 0.1f;
        [SerializeField] private bool lifeSteal;
        [SerializeField] private VFXType vfxType;
        public string AnimationTriggerName => animationTriggerName;

        public async UniTask Activate(IEnemy targetEnemy, PlayerState playerState)
        {
            // The check comes before the delay, so a null target ends activation at once, and the
            // runner then still ends the turn.
            if (targetEnemy == null)
            {
                UnityEngine.Debug.LogError("Target enemy null during enemy targeting skill activation");
                return;
            }

            await UniTask.Delay(1000);

            // Random.value never falls below 0, so the default missChance of 0 means the attack
            // never misses.
            if (UnityEngine.Random.value < missChance)
            {
                UnityEngine.Debug.Log("Player attack missed!");
                GlobalEventHub.GetPublisher<OnMissEvent>().Publish(default);
                DamageNumberPlayer.Instance?.PlayMissAtPosition(targetEnemy.DamageNumberPosition);
                return;
            }

            // The int overload excludes its max, so 3 and 5 yield 3 to 5 damage, or 6 to 10 after
            // critical doubling.
            var damage = UnityEngine.Random.Range(damageMin, damageMax + 1);
            var isCritical = UnityEngine.Random.value < criticalChance;

            if (isCritical)
            {
                damage *= 2;
            }
            
            playerState.DealDamageTo(targetEnemy, damage, isCritical);
            VFXPlayer.Instance?.PlayVFX(vfxType, targetEnemy.VFXPosition);

            if (lifeSteal)
            {
                // The heal uses the local rolled value after critical doubling, so a critical roll
                // of 4 heals 8, whatever DealDamageTo does with it.
                playerState.Heal(damage, isCritical);
            }
        }

        public void HighlightTargets(IEnemy targetEnemy)
        {
            targetEnemy.Highlight(true);
        }
    }
}

/*
 * A self-targeting skill. It plays a windup effect and waits one second, then either misses or
 * heals the player by a random amount, doubled on a critical roll. It ignores the enemy argument
 * and highlights nothing.
 */
using Commons;
using Cysharp.Threading.Tasks;
using DisposableEvents;
using Enemies;
using MainRunners;
using UnityEngine;
using UnityUtils;

namespace Player
{
    [System.Serializable]
    public class PlayerHealSkill : IPlayerSkill
    {
        [SerializeField] private string animationTriggerName = "Attack";
        [SerializeField] private int healMin = 4;
        [SerializeField] private int healMax = 8;
        [SerializeField] private float missChance;
        [SerializeField] private float criticalChance = 0.1f;

        /// <summary>
        /// The explicit implementation overrides the interface default of false, so PlayerRunner
        /// only activates this skill from clicks on the player.
        /// </summary>
        bool IPlayerSkill.TargetsPlayer => true;

        public string AnimationTriggerName => animationTriggerName;

        public async UniTask Activate(IEnemy targetEnemy, PlayerState playerState)
        {
            VFXPlayer.Instance?.PlayVFX(VFXType.HealWindup, PlayerState.VFXPosition);
            // The delay is in milliseconds. The runner awaits this whole method before ending the
            // turn, so the wait is spent inside the player's turn.
            await UniTask.Delay(1000);

            // With missChance at its default of 0 the miss branch never runs, because Random.value
            // is never below 0.
            if (UnityEngine.Random.value < missChance)
            {
                UnityEngine.Debug.Log("Player heal missed!");
                GlobalEventHub.GetPublisher<OnMissEvent>().Publish(default);
                DamageNumberPlayer.Instance?.PlayMissAtPosition(PlayerState.DamageNumberPos);
                return;
            }

            // The int overload of Random.Range excludes its max, so the +1 makes healMax
            // reachable. With 4 and 8 the heal is 4 to 8, or 8 to 16 on a critical.
            var heal = UnityEngine.Random.Range(healMin, healMax + 1);
            var isCritical = UnityEngine.Random.value < criticalChance;

            if (isCritical)
            {
                heal *= 2;
            }

            playerState.Heal(heal, isCritical);
            // The burst effect plays only after a successful heal; a miss returns before reaching
            // it.
            VFXPlayer.Instance?.PlayVFX(VFXType.HealBurst, PlayerState.VFXPosition);
        }

        public void HighlightTargets(IEnemy targetEnemy)
        {
        }
    }
}

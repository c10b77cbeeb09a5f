/*
 * Wraps another skill with a turn-based cooldown and forwards animation, targeting and
 * highlighting to it unchanged. Activate refuses while turns remain; otherwise it sets the counter
 * to Cooldown and then starts the inner skill. OnTurnEnded lowers the counter by one per call,
 * stopping at zero.
 */
using Cysharp.Threading.Tasks;
using Enemies;
using UnityEngine;

namespace Player
{
    public class PlayerSkillWrapper : IPlayerSkill
    {
        public int Cooldown { get; }
        public int RemainingCooldownTurns { get; private set; } = 0;

        private readonly IPlayerSkill skill;

        public static PlayerSkillWrapper Skill(IPlayerSkill skill, int cooldown)
        {
            return new PlayerSkillWrapper(skill, cooldown);
        }

        public static PlayerSkillWrapper Ultimate(IPlayerSkill skill)
        {
            return new PlayerSkillWrapper(skill, isUltimate: true);
        }

        /// <summary>
        /// Ultimate passes no cooldown, so it keeps int.MaxValue. After one use it stays locked
        /// until ResetCooldown is called.
        /// </summary>
        private PlayerSkillWrapper(IPlayerSkill skill, int cooldown = int.MaxValue, bool isUltimate = false)
        {
            this.skill = skill;
            Cooldown = cooldown;
        }

        public bool CanBeUsed => RemainingCooldownTurns == 0;
        public string AnimationTriggerName => skill.AnimationTriggerName;
        public bool TargetsPlayer => skill.TargetsPlayer;

        public UniTask Activate(IEnemy targetEnemy, PlayerState playerState)
        {
            if (!CanBeUsed)
            {
                Debug.LogWarning("Skill is on cooldown and cannot be used.");
                return UniTask.CompletedTask;
            }

            // The counter is set before the inner skill runs. A skill with cooldown 2 used now
            // becomes usable again after two OnTurnEnded calls.
            RemainingCooldownTurns = Cooldown;
            return skill.Activate(targetEnemy, playerState);
        }

        public void HighlightTargets(IEnemy targetEnemy)
        {
            skill.HighlightTargets(targetEnemy);
        }

        public void OnTurnEnded()
        {
            if (RemainingCooldownTurns > 0)
            {
                RemainingCooldownTurns--;
            }
        }

        public void ResetCooldown()
        {
            RemainingCooldownTurns = 0;
        }
    }
}

/*
 * Contract the runner drives: an animation trigger name, async activation against an enemy or the
 * player, and target highlighting.
 */
using Cysharp.Threading.Tasks;
using Enemies;

namespace Player
{
    public interface IPlayerSkill
    {
        public bool TargetsPlayer => false;
        string AnimationTriggerName { get; }
        UniTask Activate(IEnemy targetEnemy, PlayerState playerState);
        void HighlightTargets(IEnemy targetEnemy);
    }
}

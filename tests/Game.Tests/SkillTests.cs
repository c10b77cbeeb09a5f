/*
 * Plays the player's skills through the host and checks damage ranges, cooldowns, ultimates,
 * healing, life steal and the refusals for wrong targets; the last test drives the skill wrapper
 * directly with a counting skill and no game.
 */
using System.Linq;
using Cysharp.Threading.Tasks;
using Enemies;
using Player;
using VContainer;
using Xunit;

namespace Game.Tests
{
    public class SkillTests
    {
        [Fact]
        public void TheAoeHitsEveryEnemyThenCoolsDownTurnByTurn()
        {
            using var play = new Play();
            Play.NoChance();
            Play.Enemies.ToList().ForEach(e => e.Health.SetMax(100));

            // Key 2 selects the mask skill, which hits both enemies for 3 to 5 each; their 100
            // health keeps them alive.
            play.Do("2", "click enemy 1", "wait 1");
            Assert.All(Play.Enemies, e => Assert.InRange(100 - e.Health.Current, 3, 5));

            var screen = play.Do("wait 4", "look");
            var skill = Play.Player.EquippedMask.Skill;
            Assert.Equal(2, skill.RemainingCooldownTurns);
            Assert.Contains("text SkillBar/SkillSlot/Cooldown: \"3\"", screen);
            Assert.Contains("image SkillBar/SkillSlot/Fill: sprite none, fill 1.00", screen);
            Assert.Contains("Warning: Skill is on cooldown.", play.Do("click enemy 1"));

            // Two turns of default attacks, selected with key 1, bring the skill back.
            play.Do("1", "click enemy 1", "wait 5", "click enemy 1", "wait 5");
            Assert.True(skill.CanBeUsed);
        }

        [Fact]
        public void TheUltimateHitsThreeTimesThenIsSpentForThatMask()
        {
            using var play = new Play();
            Play.NoChance();
            Play.Enemies.ToList().ForEach(e => e.Health.SetMax(100));

            // Key 3 selects the ultimate; 1.6 seconds are enough for all three hits.
            var hits = play.Do("3", "click enemy 1", "wait 1", "wait 0.6");

            Assert.Equal(3, hits.Split("Enemy took damage!").Length - 1);
            // Both enemies start at 100, so 200 minus their sum is the total damage: three hits of
            // 3 to 5 give 9 to 15.
            Assert.InRange(200 - Play.Enemies.Sum(e => e.Health.Current), 3 * 3, 3 * 5);
            Assert.Contains("Warning: Ultimate has already been used.", play.Do("wait 4", "click enemy 1"));
        }

        [Fact]
        public void EachUltimateHitPicksALivingEnemyAndStopsWhenNoneIsLeft()
        {
            using var play = new Play();
            Play.NoChance();
            // With both enemies at 1 health, the first two hits kill them and the third finds no
            // living target, so only two hits land.
            Play.Enemies.ToList().ForEach(e => e.Health.Set(1));
            Play.Player.Health.Set(10);

            var hits = play.Do("3", "click enemy 1", "wait 2");

            Assert.Equal(2, hits.Split("Enemy took damage!").Length - 1);
            Assert.Equal(2, hits.Split("Enemy killed:").Length - 1);
            Assert.Equal(16, Play.Player.Health.Current);
        }

        [Fact]
        public void TheHealSkillHealsThePlayerOnAClickOnThePlayerOnly()
        {
            using var play = new Play();
            // The mask taken from the first enemy is the Heal Mask, whose skill targets the
            // player.
            play.WearTheEnemiesMask();
            Assert.Equal("Heal Mask", Play.Player.EquippedMask.Name);
            Play.Player.Health.Set(10);

            // With the heal skill selected, clicking an enemy uses nothing.
            Assert.DoesNotContain("Using skill", play.Do("2", "click enemy 1"));
            var heal = play.Do("click player", "wait 1");

            Assert.Contains("Using skill on player", heal);
            var healed = Play.Player.Health.Current - 10;
            Assert.InRange(healed, 4, 8);
            // The heal number shows the exact gain at (-5, 3.5, 0).
            Assert.Contains($"HealNumber {healed} at (-5.00, 3.50, 0.00)", heal);
            Assert.Contains("AudioPlayer plays HealSound", heal);
        }

        [Fact]
        public void TheLifeStealUltimateHealsThePlayerByTheDamageDealt()
        {
            using var play = new Play();
            play.WearTheEnemiesMask();
            Play.Player.Health.Set(10);
            // Enemies[1] is the second enemy from the left; WearTheEnemiesMask killed the first.
            var enemy = Play.Enemies[1];
            var before = enemy.Health.Current;

            play.Do("3", "click enemy 1", "wait 1");

            // The damage dealt equals the health gained from 10.
            Assert.Equal(before - enemy.Health.Current, Play.Player.Health.Current - 10);
        }

        [Fact]
        public void ASkillThatCannotBeUsedOnTheClickedTargetIsRefused()
        {
            using var play = new Play();
            var runner = LifetimeScopes.GameScope.Resolver.Resolve<PlayerRunner>();

            // A click on the player with the default attack uses nothing, and calling the runner
            // directly gives the warning checked next.
            Assert.DoesNotContain("Using skill", play.Do("click player"));
            Assert.Contains("Warning: Default attack cannot target player.", play.Capture(runner.UseSkillOnPlayer));
            play.Do("2");
            Assert.Contains("Warning: Selected skill does not target player.", play.Capture(runner.UseSkillOnPlayer));
            play.Do("3");
            Assert.Contains("Warning: Selected ultimate does not target player.", play.Capture(runner.UseSkillOnPlayer));
            Assert.Contains("Warning: Invalid skill index: 3", play.Capture(() => runner.UseSkillOnEnemy(Play.Enemies[0], 3)));
        }

        [Fact]
        public void AWrappedSkillCoolsDownByTurnsAndAnUltimateStaysSpent()
        {
            var counter = new CountingSkill();
            // Both wrappers share one counting skill, but Activations is only checked before the
            // ultimate runs.
            var skill = PlayerSkillWrapper.Skill(counter, 2);
            var ultimate = PlayerSkillWrapper.Ultimate(counter);

            skill.Activate(null, null);
            // The second activation is refused while the skill cools down, so the inner skill runs
            // once.
            skill.Activate(null, null);
            Assert.Equal(1, counter.Activations);
            skill.OnTurnEnded();
            Assert.False(skill.CanBeUsed);
            // After three turn ends, the cooldown of 2 set above has run out.
            skill.OnTurnEnded();
            skill.OnTurnEnded();
            Assert.Equal(0, skill.RemainingCooldownTurns);

            ultimate.Activate(null, null);
            // No number of turn ends restores an ultimate; only ResetCooldown does.
            for (var turn = 0; turn < 100; turn++)
            {
                ultimate.OnTurnEnded();
            }

            Assert.False(ultimate.CanBeUsed);
            ultimate.ResetCooldown();
            Assert.True(ultimate.CanBeUsed);
        }

        /// <summary>
        /// Counts activations and does nothing else, so the wrappers can be tested without a game.
        /// </summary>
        private sealed class CountingSkill : IPlayerSkill
        {
            public int Activations { get; private set; }
            public string AnimationTriggerName => "Attack";

            public UniTask Activate(IEnemy targetEnemy, PlayerState playerState)
            {
                Activations++;
                return UniTask.CompletedTask;
            }

            public void HighlightTargets(IEnemy targetEnemy)
            {
            }
        }
    }
}

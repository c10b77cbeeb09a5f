/*
 * Drives whole turns through Play's text commands ("click enemy N", "wait S", key digits, "look")
 * and asserts on the returned log and screen text. The tests cover skill selection, the delayed
 * player hit, the enemies acting in order, criticals, misses and dodges, and refused clicks.
 * Randomized tests call Play.NoChance first, then use Play.Set to force one chance to 1 or to zero
 * a delay. This pins the case under test while damage rolls stay checked by range.
 */
using System.Linq;
using DamageSystem;
using Enemies;
using Player;
using Xunit;

namespace Game.Tests
{
    public class TurnTests
    {
        [Fact]
        public void KeysSelectASkillAndTheHighlightFollows()
        {
            using var play = new Play();

            // Key "2" selects index 1, so selection is zero-based while keys start at 1.
            var screen = play.Do("2", "look");
            Assert.Equal(1, Play.Player.SelectedSkillIndex);
            Assert.Contains("indicator SkillBar/SkillSlot/Indicator: on", screen);
            Assert.Contains("indicator SkillBar/DefaultSlot/Indicator: off", screen);
            Assert.Contains("image SkillBar/SkillSlot/Icon: sprite SweepIcon, fill 1.00, colour RGBA(1.000, 0.922, 0.016, 1.000)", screen);

            screen = play.Do("3", "look");
            Assert.Equal(2, Play.Player.SelectedSkillIndex);
            Assert.Contains("indicator SkillBar/UltimateSlot/Indicator: on", screen);
            Assert.Contains("indicator SkillBar/SkillSlot/Indicator: off", screen);

            play.Do("1");
            Assert.Equal(0, Play.Player.SelectedSkillIndex);
        }

        [Fact]
        public void TheDefaultAttackHitsTheClickedEnemyASecondLaterAndEndsTheTurn()
        {
            using var play = new Play();
            Play.NoChance();
            var enemy = Play.Enemies[0];

            play.Do("click enemy 1");
            Assert.Equal("Attack", PlayerModel.Instance.Animator.lastTrigger);
            // Right after the click only the animation has started, so health is still full at 12.
            Assert.Equal(12, enemy.Health.Current);

            var hit = play.Do("wait 1");
            var damage = 12 - enemy.Health.Current;
            // A normal hit rolls 3 to 5, and the same value must appear in the log, the damage
            // number and the bar.
            Assert.InRange(damage, 3, 5);
            Assert.Contains($"Enemy took damage! Amount: {damage}", hit);
            Assert.Contains($"DamageNumber {damage} at", hit);
            Assert.Contains($"HealthBar SetAmount: {enemy.Health.Current}/12", hit);
            Assert.Contains("OnEnemyHitFeedbacks feedbacks played", hit);
            Assert.Contains("Player turn has ended", hit);
            Assert.False(Play.Manager.IsPlayerTurn);
        }

        [Fact]
        public void EachLivingEnemyActsInOrderThenTheTurnReturnsToThePlayer()
        {
            using var play = new Play();
            Play.NoChance();

            // One full round: the player's hit lands after 1 second, and 4 more seconds cover
            // every enemy action.
            var turn = play.Do("click enemy 1", "wait 1", "wait 4");

            var attack = turn.IndexOf("Invoking AttackEnemyAction with string trigger: Attack");
            // The single-attack enemy must log before the multi-attack one, so the first index
            // lies between 0 and the second.
            Assert.InRange(attack, 0, turn.IndexOf("Invoking MultiAttackEnemyAction with string trigger: Attack"));
            // Four hit feedbacks are one from the first enemy plus three from the multi-attack.
            Assert.Equal(4, turn.Split("OnPlayerHitFeedbacks feedbacks played").Length - 1);
            var health = Play.Player.Health.Current;
            // The first enemy deals 4 to 6 and each of the three multi hits 1 to 3, so health ends
            // between 30-6-9=15 and 30-4-3=23.
            Assert.InRange(health, 30 - 6 - 3 * 3, 30 - 4 - 3 * 1);
            Assert.Contains($"text PlayerHealthBar/HealthBar: \"{health}/30\"", play.Do("look"));
            Assert.All(Play.Enemies, e => Assert.Equal("Attack", e.GetComponentInChildren<UnityEngine.Animator>().lastTrigger));
            Assert.True(Play.Manager.IsPlayerTurn);
        }

        [Fact]
        public void ACriticalDoublesTheRollAndShowsItsOwnNumber()
        {
            using var play = new Play();
            Play.NoChance();
            // Forcing criticalChance to 1 on the default attack makes every hit a critical.
            Play.Set(Play.Player.DefaultAttackSkill, "criticalChance", 1f);

            var hit = play.Do("click enemy 1", "wait 1");

            var damage = 12 - Play.Enemies[0].Health.Current;
            // A critical doubles the 3 to 5 roll, giving 6 to 10.
            Assert.InRange(damage, 6, 10);
            Assert.Contains($"CriticalDamageNumber {damage} at", hit);
        }

        [Fact]
        public void MissesAndDodgesLeaveHealthAsItWas()
        {
            using var play = new Play();
            Play.NoChance();
            var attacker = Play.Enemies[0].Config;
            // The first enemy always dodges the player, its action always misses, and the player
            // always dodges.
            Play.Set(attacker, "dodgeChance", 1f);
            Play.Set(attacker.Action, "missChance", 1f);
            Play.Set(Play.Player.Config, "dodgeChance", 1f);

            var round = play.Do("click enemy 1", "wait 5");

            Assert.Equal(12, Play.Enemies[0].Health.Current);
            Assert.Equal(30, Play.Player.Health.Current);
            Assert.Contains("Enemy Attacker dodged the attack!", round);
            Assert.Contains("Enemy attack missed!", round);
            Assert.Contains("OnMissFeedbacks feedbacks played", round);
            Assert.Contains("AudioPlayer plays MissSound", round);
            Assert.Contains("MissNumber at (-5.00, 3.50, 0.00)", round);
            // The missing enemy leaves nothing to dodge, so the three dodges all come from the
            // multi-attack hits.
            Assert.Equal(3, round.Split("Player dodged the attack!").Length - 1);
            Assert.DoesNotContain("OnPlayerHitFeedbacks", round);
            // With a dodge chance of 1, even a direct 5-point hit reports zero damage and no
            // critical.
            Assert.Equal(new DamageFeedback(0f, false), Play.Player.TakeDamage(new DamageData(5f)));
        }

        [Fact]
        public void AClickDuringASkillOrTheEnemiesTurnIsRefused()
        {
            using var play = new Play();
            Play.NoChance();

            // The second click lands while the default attack is still running, and the one after
            // 1.1 seconds lands in the enemies' turn; each logs one warning.
            var refused = play.Do("click enemy 1", "click enemy 2", "wait 1.1", "click enemy 2");

            Assert.Equal(2, refused.Split("Warning: Cannot use skill right now.").Length - 1);
            play.Do("wait 4");
            // The second enemy is checked at 10 once the enemies' turn is over, showing that
            // neither refused click reached it.
            Assert.Equal(10, Play.Enemies[1].Health.Current);
        }

        [Fact]
        public void EnemyRollsReachBothBoundsAndNoFurther()
        {
            using var play = new Play();
            Play.NoChance();
            // The large maximum keeps repeated enemy hits from killing the player while rolls are
            // sampled.
            Play.Player.Health.SetMax(10000);
            var attacker = Play.Enemies[0].Config;
            var multiAttacker = Play.Enemies[1].Config;
            // Zeroing the delays makes each Execute apply its damage at once, so the change in
            // health can be read right after the call.
            Play.Set(attacker.Action, "damageDelaySeconds", 0f);
            Play.Set(multiAttacker.Action, "damageDelaySeconds", 0f);
            // With one attack per Execute, each sample is a single roll rather than a sum.
            Play.Set(multiAttacker.Action, "attackCount", 1);

            // The expected arrays assert that both ends of each range occur and no value outside
            // them: 4 to 6 for the first enemy, 1 to 3 for the multi-attack.
            Assert.Equal(new[] { 4f, 5f, 6f }, play.Rolls(() => Play.Player.Health.Current, () => attacker.Action.Execute(attacker)));
            Assert.Equal(new[] { 1f, 2f, 3f }, play.Rolls(() => Play.Player.Health.Current, () => multiAttacker.Action.Execute(multiAttacker)));

            var healer = new HealEnemyAction();
            Play.Set(healer, "healDelaySeconds", 0f);
            Play.Set(healer, "healMissChance", 0f);
            // Raising the maxima and dropping every enemy to 1 stops a cap from cutting a heal
            // short, so the summed health change is the raw 2 to 4.
            Play.Enemies.ToList().ForEach(e => e.Health.SetMax(1000));
            Play.Enemies.ToList().ForEach(e => e.Health.Set(1));
            Assert.Equal(new[] { 2f, 3f, 4f }, play.Rolls(() => Play.Enemies.Sum(e => e.Health.Current), () => healer.Execute(attacker)));
        }
    }
}

/*
 * Checks which models get an outline as the pointer moves over the player or the enemies, reading
 * the outline values from the screen printout.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    public class HoverTests
    {
        /// <summary>
        /// Model paths as the look command prints them.
        /// </summary>
        private const string Enemy1 = "SmallFormation(Clone)/Enemy1/EnemyModel(Clone)";
        private const string Enemy2 = "SmallFormation(Clone)/Enemy2/EnemyModel(Clone)";
        private const string Player = "PlayerPosition/Player(Clone)/PlayerModel";

        [Fact]
        public void PointingAtAnEnemyLightsTheSelectedSkillsTargetsAndNothingPutsThemOut()
        {
            using var play = new Play();

            var screen = play.Do("hover enemy 1", "wait 0.5", "look");
            Assert.True(Lit(screen, Enemy1));
            Assert.False(Lit(screen, Enemy2));

            // Skill 2 lights both enemies, though only enemy 1 is pointed at.
            screen = play.Do("2", "wait 0.5", "look");
            Assert.True(Lit(screen, Enemy1));
            Assert.True(Lit(screen, Enemy2));

            screen = play.Do("hover none", "wait 0.5", "look");
            Assert.False(Lit(screen, Enemy1));
            Assert.False(Lit(screen, Enemy2));
        }

        [Fact]
        public void NothingIsLitInTheEnemiesTurnOrForASkillOnCooldown()
        {
            using var play = new Play();
            Play.NoChance();
            Play.Enemies[0].Health.SetMax(100);

            // Max health 100 keeps enemy 1 alive through the skill, so its outline can still be
            // read during the enemies' turn.
            Assert.False(Lit(play.Do("2", "click enemy 1", "wait 1.5", "look"), Enemy1));
            // Skill 2 is still selected and now cooling down, so pointing at the enemy lights
            // nothing.
            Assert.False(Lit(play.Do("wait 4", "hover enemy 1", "wait 0.5", "look"), Enemy1));
        }

        [Fact]
        public void APlayerTargetingSkillLightsThePlayerOnlyWhenThePlayerIsPointedAt()
        {
            using var play = new Play();
            // After the player puts on the dead enemy's mask, skill 2 is one that targets the
            // player.
            play.WearTheEnemiesMask();
            play.Do("2");

            var screen = play.Do("hover player", "wait 0.5", "look");
            Assert.True(Lit(screen, Player));
            Assert.False(Lit(screen, Enemy2));

            screen = play.Do("hover enemy 1", "wait 0.5", "look");
            Assert.False(Lit(screen, Player));
            Assert.False(Lit(screen, Enemy2));
        }

        /// <summary>
        /// Reads a model's outline from the screen: lit when it is most of the way on, and out only
        /// at zero.
        /// </summary>
        private static bool Lit(string screen, string model)
        {
            // A model missing from the screen leaves the group empty, and float.Parse then throws.
            var value = float.Parse(Regex.Match(screen, $@"model {Regex.Escape(model)}: outline ([\d.]+)").Groups[1].Value,
                CultureInfo.InvariantCulture);
            Assert.True(value is 0f or > 0.5f, $"{model} is half lit: {value}");
            return value > 0f;
        }
    }
}

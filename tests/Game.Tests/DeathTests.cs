/*
 * Kills the player through a normal turn and checks that the game restarts after a delay, with a
 * new manager, new enemies and the player back at starting health and mask.
 */
using System.Linq;
using Commons;
using Enemies;
using Player;
using Xunit;

namespace Game.Tests
{
    public class DeathTests
    {
        [Fact]
        public void AtZeroHealthThePlayerDiesAndFiveSecondsAfterTheEnemiesAFreshGameStarts()
        {
            using var play = new Play();
            Play.NoChance();
            Play.Player.Health.Set(1);
            var oldManager = Play.Manager;
            var oldEnemies = Play.Enemies;

            var death = play.Do("click enemy 1", "wait 1", "wait 3.5");
            Assert.Equal("Die", PlayerModel.Instance.Animator.lastTrigger);
            Assert.Contains("OnPlayerDieFeedback feedbacks played", death);
            Assert.Contains("Game Over!", death);

            // The old manager is still in place 9.1 seconds after the click and gone by 9.3, which
            // pins the restart between the two.
            play.Do("wait 4.6");
            Assert.Same(oldManager, Play.Manager);
            play.Do("wait 0.2");

            Assert.False(oldManager.IsPlayerTurn);
            Assert.NotSame(oldManager, Play.Manager);
            Assert.True(oldEnemies.All(e => e == null));
            Assert.Equal(1, Play.Manager.Level);
            Assert.Equal(30, Play.Player.Health.Current);
            Assert.Equal("Attacker Mask", Play.Player.EquippedMask.Name);
            Assert.Equal(Play.Enemies, Registry<IEnemy>.Instance.All);
            // NoChance edits the configs of whatever game is running, so the fresh game needs it
            // again.
            Play.NoChance();
            Assert.Contains("Enemy took damage!", play.Do("click enemy 1", "wait 1"));
        }
    }
}

/*
 * Drives the debug key that damages every enemy, checking the damage range, the replacement of a
 * cleared wave and that every value from 15 to 25 turns up.
 */
using System.Linq;
using Player;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class DebugKeyTests
    {
        [Fact]
        public void LeftShiftDamagesEveryEnemyAndAClearedWaveIsReplaced()
        {
            using var play = new Play();
            Play.NoChance();
            Play.Enemies.ToList().ForEach(e => e.Health.SetMax(100));

            play.Do("shift");
            Assert.All(Play.Enemies, e => Assert.InRange(100 - e.Health.Current, 15, 25));

            Play.Enemies.ToList().ForEach(e => e.Health.Set(1));
            var cleared = play.Do("shift", "wait 2.1");
            // Splitting on the message gives one more piece than there are deaths.
            Assert.Equal(2, cleared.Split("Enemy died!").Length - 1);
            Assert.Equal(2, Play.Manager.Level);
        }

        [Fact]
        public void TheDamageVariesSymmetricallyAroundItsAmount()
        {
            using var play = new Play();
            Play.NoChance();
            var enemy = Play.Enemies[0];
            enemy.Health.SetMax(100000);
            var debugKey = Object.FindObjectsOfType<DamageAllEnemies>()[0];

            // Range(15, 11) is 15 through 25; the huge max keeps the enemy alive through 100 hits
            // of at most 25 each.
            Assert.Equal(Enumerable.Range(15, 11).Select(d => (float)d), play.Rolls(() => enemy.Health.Current, debugKey.DamageAll));
        }
    }
}

/*
 * Checks the game's opening state right after a Play session starts: wave one with its two enemies
 * and the player carrying the initial mask and full bars. A single "look" command returns the
 * rendered screen text, and the assertions mix direct object checks with substring matches on that
 * text.
 */
using Commons;
using Enemies;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void WaveOneAndThePlayerSpawnWithFullBarsAndTheInitialMask()
        {
            using var play = new Play();

            var screen = play.Do("look");

            Assert.Equal(1, Play.Manager.Level);
            // The registry must hold exactly the enemies the session sees, in the same order.
            Assert.Equal(Play.Enemies, Registry<IEnemy>.Instance.All);
            Assert.Equal(2, Play.Enemies.Length);
            // An enemy's parent is its formation, and the formation sits on the spawn point.
            Assert.Equal(EnemySpawnPoint.Instance.transform.position, Play.Enemies[0].transform.parent.position);
            Assert.Contains("text SmallFormation(Clone)/Enemy1/EnemyModel(Clone)/HealthBar: \"12/12\"", screen);
            Assert.Contains("slider SmallFormation(Clone)/Enemy2/EnemyModel(Clone)/HealthBar: 1.00 of 1.00", screen);
            // The player model hangs two levels below PlayerPosition, so its grandparent is
            // compared.
            Assert.Same(PlayerPosition.Instance.transform, PlayerModel.Instance.transform.parent.parent);
            Assert.Equal("Attacker Mask", Play.Player.EquippedMask.Name);
            // Only the default slot is drawn in the highlight colour, matching its indicator being
            // on.
            Assert.Contains("image SkillBar/DefaultSlot/Icon: sprite AttackIcon, fill 1.00, colour RGBA(1.000, 0.922, 0.016, 1.000)", screen);
            Assert.Contains("image SkillBar/SkillSlot/Icon: sprite SweepIcon", screen);
            Assert.Contains("image SkillBar/UltimateSlot/Icon: sprite FlurryIcon", screen);
            Assert.Contains("indicator SkillBar/DefaultSlot/Indicator: on", screen);
            Assert.Contains("indicator SkillBar/SkillSlot/Indicator: off", screen);
            Assert.Contains("text PlayerHealthBar/HealthBar: \"30/30\"", screen);
            Assert.Contains("slider PlayerHealthBar/HealthBar: 1.00 of 1.00", screen);
        }
    }
}

/*
 * Covers what happens when enemies die: the player takes the dead enemy's mask, and a cleared wave
 * is replaced after a delay. The tests also cover how the formation provider picks configs by
 * level. Play drives turns by text command. Play.Manager.Level and SpawnEnemies advance waves, and
 * the local Provider helper builds a formation provider asset from given configs.
 */
using System;
using System.Linq;
using Commons;
using Enemies;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class WaveTests
    {
        [Fact]
        public void AKillEquipsTheDeadEnemysMaskAndHealsThePlayer()
        {
            using var play = new Play();
            Play.NoChance();
            // Using the skill slot once leaves that mask's skill on cooldown before the mask is
            // swapped.
            play.Do("2", "click enemy 1", "wait 5");
            var oldSkill = Play.Player.EquippedMask.Skill;
            Play.Enemies[0].Health.Set(1);
            Play.Player.Health.Set(20);

            // The first enemy is at 1 health and the player at 20, so the default attack kills it
            // and the heal can be measured.
            var screen = play.Do("1", "click enemy 1", "wait 1", "look");

            Assert.Equal("Heal Mask", Play.Player.EquippedMask.Name);
            Assert.Contains("mask on head PlayerPosition/Player(Clone)/Head: HealMaskModel(Clone)", screen);
            Assert.Contains("image SkillBar/SkillSlot/Icon: sprite HealIcon", screen);
            Assert.Contains("image SkillBar/UltimateSlot/Icon: sprite DrainIcon", screen);
            // The new mask's skill starts ready, with an empty cooldown text.
            Assert.Contains("text SkillBar/SkillSlot/Cooldown: \"\"", screen);
            Assert.True(Play.Player.EquippedMask.Skill.CanBeUsed);
            // The replaced mask's skill keeps its own cooldown count of 2.
            Assert.Equal(2, oldSkill.RemainingCooldownTurns);
            // The kill heals from 20 to 23.
            Assert.Equal(23, Play.Player.Health.Current);
        }

        [Fact]
        public void AClearedWaveIsReplacedTwoSecondsLaterByTheNextLevel()
        {
            using var play = new Play();
            Play.NoChance();
            Play.Enemies.ToList().ForEach(e => e.Health.Set(1));

            // All enemies at 1 die to the skill; at 1 + 1.9 seconds the next wave must not have
            // come yet.
            play.Do("2", "click enemy 1", "wait 1", "wait 1.9");
            Assert.Equal(1, Play.Manager.Level);
            Assert.False(Play.Manager.IsPlayerTurn);

            // 0.2 more seconds passes the two-second delay, so level 2 and the player's turn
            // begin.
            play.Do("wait 0.2");
            Assert.Equal(2, Play.Manager.Level);
            Assert.True(Play.Manager.IsPlayerTurn);
            Assert.Single(Object.FindObjectsOfType<EnemyFormation>());
            Assert.Equal(2, Registry<IEnemy>.Instance.All.Count);
            Assert.Equal(EnemySpawnPoint.Instance.transform.position, Play.Enemies[0].transform.parent.position);

            Play.Enemies.ToList().ForEach(e => e.Health.Set(1));
            // Two single kills separated by an enemy turn; the final 3.1 seconds covers the
            // 1-second hit plus the 2-second wave delay.
            var screen = play.Do("1", "click enemy 1", "wait 5", "click enemy 1", "wait 3.1", "look");
            Assert.Equal(3, Play.Manager.Level);
            Assert.Equal(3, Registry<IEnemy>.Instance.All.Count);
            Assert.Contains("text FullFormation(Clone)/Enemy3/EnemyModel(Clone)/HealthBar: \"15/15\"", screen);
        }

        [Fact]
        public void TheProviderTakesTheHighestLevelBelowTheCurrentOneOrThrows()
        {
            using var play = new Play();
            var formations = new[] { 0, 5, 10 }.Select(_ => ScriptableObject.CreateInstance<EnemyFormationAsset>()).ToArray();
            // Config levels come from the index, i*5, giving 0, 5 and 10.
            var provider = Provider(formations.Select((f, i) => new FormationConfig { level = i * 5, formations = new[] { f } }).ToArray());

            Assert.Same(formations[0], provider.GetRandomFormation());
            // Each SpawnEnemies raises the level by one, so four calls take level 1 to 5, and
            // level 5 itself is not below 5.
            Enumerable.Range(0, 4).ToList().ForEach(_ => Play.Manager.SpawnEnemies());
            Assert.Same(formations[0], provider.GetRandomFormation());
            Play.Manager.SpawnEnemies();
            // At level 6, the level-5 config is now the highest one below it.
            Assert.Same(formations[1], provider.GetRandomFormation());

            // The manager is at level 6, so a lone config at level 6 is not below it and none
            // qualifies.
            var none = Assert.Throws<InvalidOperationException>(() => Provider(new FormationConfig { level = 6 }).GetRandomFormation());
            Assert.Equal("No formation config found for level 6", none.Message);
            // A default config is below the current level but has no formations, which gives the
            // second error.
            var empty = Assert.Throws<InvalidOperationException>(() => Provider(new FormationConfig()).GetRandomFormation());
            Assert.Equal("No enemy formations available in the provider.", empty.Message);
        }

        private static EnemyFormationProviderAsset Provider(params FormationConfig[] configs)
        {
            var provider = ScriptableObject.CreateInstance<EnemyFormationProviderAsset>();
            provider.formationConfigs = configs;
            return provider;
        }
    }
}

/*
 * Picks a random enemy formation for the current game level. It resolves GameManager from the game
 * lifetime scope, chooses the level tier from formationConfigs, and returns a random formation
 * from that tier. A missing tier and an empty tier both throw InvalidOperationException.
 */
namespace Enemies
{
    using System;
    using global::UnityUtils;
    using MainRunners;
    using UnityEngine;
    using VContainer;

    [CreateAssetMenu(fileName = "SO_EnemyFormationProvider", menuName = "Enemies/EnemyFormationProvider")]
    public class EnemyFormationProviderAsset : ScriptableObject,IEnemyFormationProvider
    {
        public FormationConfig[] formationConfigs = Array.Empty<FormationConfig>();
        public EnemyFormationAsset GetRandomFormation()
        { 
            // Resolved on every call, so the level is read at the moment a formation is requested.
            var scope = LifetimeScopes.GameScope.Resolver;
            var gameManager = scope.Resolve<GameManager>();
            var level = gameManager.Level;
            var config = GetFormationConfigForLevel(level);

            if (config.formations.Length == 0)
            {
                throw new InvalidOperationException("No enemy formations available in the provider.");
            }
            // Reached only when the tier holds at least one formation.
            return config.formations.Random();
        }
        private FormationConfig GetFormationConfigForLevel(int level)
        {
            FormationConfig nextConfig = null;
            foreach (var config in formationConfigs)
            {
                // Chooses the config with the highest level strictly below the given level. With
                // tiers 0, 3 and 6, level 5 selects 3, level 3 selects 0, and level 0 finds none
                // and throws below.
                if (config.level < level)
                {
                    if(nextConfig == null || config.level > nextConfig.level) //  nextConfigが未設定か、nextConfigよりconfigレベルが大きい時
                    {
                        nextConfig = config;
                    }
                }
            }
            if (nextConfig != null)
            {
                return nextConfig;
            }
            throw new InvalidOperationException($"No formation config found for level {level}");
        }
    }
    /// <summary>
    /// A serializable tier that applies to game levels above its level value, holding the
    /// formations to pick from.
    /// </summary>
    [Serializable]
    public class FormationConfig
    {
        public int level;
        public EnemyFormationAsset[] formations = Array.Empty<EnemyFormationAsset>();
    }
}

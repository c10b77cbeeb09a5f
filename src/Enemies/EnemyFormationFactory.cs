/*
 * Instantiates a formation prefab and fills each of its enemy containers with an enemy through the
 * enemy factory.
 */
using UnityEngine;
using VContainer;

namespace Enemies
{
    [Preserve]
    public class EnemyFormationFactory : IEnemyFormationFactory
    {
        private readonly IEnemyFactory enemyFactory;

        public EnemyFormationFactory(IEnemyFactory enemyFactory)
        {
            this.enemyFactory = enemyFactory;
        }

        public IEnemyFormation CreateFormation(EnemyFormationAsset formationAsset)
        {
            EnemyFormation formation = Object.Instantiate(formationAsset.FormationPrefab);
            // Configs are paired with containers by index, so the asset needs at least as many
            // configs as the prefab has containers; extra configs are ignored.
            for (int i = 0; i < formation.EnemyContainers.Length; i++)
            {
                EnemyContainer container = formation.EnemyContainers[i];
                EnemyConfig config = formationAsset.EnemyConfigs[i];

                enemyFactory.CreateEnemy(container, config);
            }

            return formation;
        }
    }
}

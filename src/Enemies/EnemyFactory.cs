/*
 * Instantiates an enemy prefab under its container, snaps it to the container's position and
 * rotation, then initializes the container, which holds the enemy's runtime state.
 */
using UnityEngine;
using VContainer;

namespace Enemies
{
    [Preserve]
    public class EnemyFactory : IEnemyFactory
    {
        public GameObject CreateEnemy(EnemyContainer container, EnemyConfig config)
        {
            GameObject enemyObject = Object.Instantiate(config.Prefab, container.transform, false);
            enemyObject.transform.position = container.transform.position;
            enemyObject.transform.rotation = container.transform.rotation;
            container.Initialize(config);

            return enemyObject;
        }
    }
}

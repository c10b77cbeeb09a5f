/*
 * Spawns one enemy wave: a random formation from the provider is built through the formation
 * factory and moved to the scene's EnemySpawnPoint.
 */
using System;
using UnityEngine;
using UnityUtils;
using VContainer;

namespace Enemies
{
    [Preserve]
    public class EnemyWaveSpawner : IEnemyWaveSpawner
    {
        private readonly IEnemyFormationFactory formationFactory;
        private readonly IEnemyFormationProvider formationProvider;

        public EnemyWaveSpawner(IEnemyFormationFactory formationFactory, IEnemyFormationProvider formationProvider)
        {
            this.formationFactory = formationFactory;
            this.formationProvider = formationProvider;
        }

        public IEnemyFormation SpawnWave()
        {
            // Checked before anything is built, so a missing spawn point throws without creating
            // any enemies.
            if (EnemySpawnPoint.Instance == null)
            {
                throw new InvalidOperationException("Unable to spawn wave, no EnemySpawnPoint found in the scene.");
            }

            Transform spawnTransform = EnemySpawnPoint.Instance.transform;
            // Each enemy is initialized, and so registered, inside CreateFormation, before the
            // wave is positioned.
            IEnemyFormation instance = formationFactory.CreateFormation(formationProvider.GetRandomFormation());
            instance.Transform.position = spawnTransform.position;
            instance.Transform.rotation = spawnTransform.rotation;

            return instance;
        }
    }
}

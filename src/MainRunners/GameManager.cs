/*
 * Runs a turn loop between the player and waves of enemies. Start spawns the first wave. Each
 * spawn raises Level, stores the formation, subscribes to the registry's last-unregister signal
 * and publishes the new formation. Ending the player turn publishes a turn-end event, then either
 * runs the formation's actions or waits for the next wave. When the registry empties, a delayed
 * respawn destroys the old formation. EndGame sets a flag that makes the enemy turn reload the
 * scene.
 */
using System;
using Commons;
using Cysharp.Threading.Tasks;
using DisposableEvents;
using Enemies;
using PrimeTween;
using UnityEngine;
using UnityEngine.SceneManagement;
using VContainer.Unity;

namespace MainRunners
{
    public class GameManager : IStartable, ITickable
    {
        private readonly IEnemyWaveSpawner enemyWaveSpawner;
        private readonly IRegistry<IEnemy> enemyRegistry;
        private readonly IEventHub eventHub;

        private IDisposable enemyRegistryEmptySubscription;
        private IEnemyFormation activeFormation;
        private bool gameOver;

        public int Level { get; private set; }
        public bool IsPlayerTurn { get; private set; } = true;

        public GameManager(IEnemyWaveSpawner enemyWaveSpawner, IRegistry<IEnemy> enemyRegistry,
            IEventHub eventHub)
        {
            this.enemyWaveSpawner = enemyWaveSpawner;
            this.enemyRegistry = enemyRegistry;
            this.eventHub = eventHub;
        }

        public void Start()
        {
            SpawnEnemies();
        }

        public void Tick()
        {
        }

        public void EndPlayerTurn()
        {
            IsPlayerTurn = false;

            //trigger end turn effects
            eventHub.GetPublisher<OnTurnEndedEvent>().Publish(default);

            Debug.Log("Player turn has ended");

            // With no enemies registered, the turn returns to the player only when the next
            // formation-spawned event arrives, which the delayed respawn publishes.
            if (!enemyRegistry.Any)
            {
                eventHub.GetSubscriber<OnEnemyFormationSpawned>().SubscribeOnce(this,
                    (s, e) => { s.IsPlayerTurn = true; });
                return;
            }

            // If enemies are registered but no formation is stored, the turn goes straight back to
            // the player so the game does not stall.
            if (activeFormation == null)
            {
                Debug.LogError("No active formation");
                IsPlayerTurn = true;
                return;
            }

            ExecuteFormationActions(activeFormation).Forget();
        }

        private async UniTaskVoid ExecuteFormationActions(IEnemyFormation formation)
        {
            await UniTask.Delay(200);
            await formation.ExecuteActions();

            Debug.Log("Enemy turn has ended, back to player turn");

            // If EndGame ran before or during the enemy actions, IsPlayerTurn stays false and the
            // active scene reloads after five seconds.
            if (gameOver)
            {
                Debug.Log("Game Over!");
                await UniTask.Delay(5000);
                SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                return;
            }

            IsPlayerTurn = true;
        }

        public void SpawnEnemies()
        {
            Level += 1;
            var spawnedEnemies = enemyWaveSpawner.SpawnWave();
            activeFormation = spawnedEnemies;

            // The tuple state and static lambda pass this and the wave without capturing them. The
            // handle is stored so the handler can remove itself.
            enemyRegistryEmptySubscription = enemyRegistry.OnUnRegisterLast.Subscribe((this, spawnedEnemies),
                static (s, _) => s.Item1.OnEnemyRegistryEmpty(s.Item2));

            eventHub.GetPublisher<OnEnemyFormationSpawned>().Publish(new OnEnemyFormationSpawned(spawnedEnemies));
        }

        private void OnEnemyRegistryEmpty(IEnemyFormation currentFormation)
        {
            // Disposing first makes the handler fire once per wave. The next SpawnEnemies stores a
            // fresh subscription.
            enemyRegistryEmptySubscription?.Dispose();
            enemyRegistryEmptySubscription = null;

            Tween.Delay(2).OnComplete(() =>
            {
                currentFormation.DestroyFormation();

                SpawnEnemies();
            });
        }

        public void EndGame()
        {
            gameOver = true;
            GlobalEventHub.GetPublisher<OnGameOverEvent>().Publish(default);
        }
    }
}

/*
 * Builds the game's VContainer scope with the game manager, the global event hub, the player
 * services and the enemy spawning chain. Build callbacks copy the resolver, the event hub and the
 * enemy registry into static accessors, so code that is not injected, such as enemy actions, can
 * reach them. GameScope only stores the resolver it is given and holds null until the container is
 * built.
 */
using Commons;
using DamageNumbersPro;
using DisposableEvents;
using DisposableEvents.Factories;
using Enemies;
using Player;
using UnityEngine;
using VContainer;
using VContainer.Unity;

namespace LifetimeScopes
{
    public static class GameScope
    {
        public static IObjectResolver Resolver { get; private set; }

        public static void SetResolver(IObjectResolver resolver)
        {
            Resolver = resolver;
        }
    }

    public class GameLifetimeScope : LifetimeScope
    {
        [SerializeField] private EnemyFormationProviderAsset formationProviderAsset;
        [SerializeField] private PlayerConfig playerConfig;

        protected override void Configure(IContainerBuilder builder)
        {
            //Globals
            builder.RegisterBuildCallback(GameScope.SetResolver); // this is the main global scope for the game, so we set it here for easy access throughout the game.

            //MAIN
            builder.RegisterEntryPoint<MainRunners.GameManager>().AsSelf();

            //EVENTS
            builder.Register<EventFactory>(Lifetime.Singleton).As<IEventFactory>();
            builder.Register<EventHub>(Lifetime.Singleton).As<IEventHub>();
            builder.RegisterBuildCallback(container => GlobalEventHub.SetHub(container.Resolve<IEventHub>()));

            //PLAYER
            builder.RegisterInstance(playerConfig).AsSelf();
            builder.RegisterEntryPoint<PlayerInputHandler>().As<IPlayerInputHandler>();
            builder.RegisterEntryPoint<PlayerState>().AsSelf();
            builder.Register<PlayerRunner>(Lifetime.Singleton).AsSelf();
            // Resolving PlayerRunner in a build callback creates the singleton right after the
            // build rather than on first request.
            builder.RegisterBuildCallback(container => container.Resolve<PlayerRunner>());

            //ENEMY
            builder.RegisterInstance(formationProviderAsset).As<IEnemyFormationProvider>();
            builder.Register<EnemyFactory>(Lifetime.Singleton).As<IEnemyFactory>();
            builder.Register<EnemyFormationFactory>(Lifetime.Singleton).As<IEnemyFormationFactory>();
            builder.Register<EnemyWaveSpawner>(Lifetime.Singleton).As<IEnemyWaveSpawner>();
            // Registered as a singleton and copied to Registry<IEnemy>.Instance, so EnemyContainer
            // registration and HealEnemyAction's lookups share one registry.
            builder.Register<Registry<IEnemy>>(Lifetime.Singleton).As<IRegistry<IEnemy>>();
            builder.RegisterBuildCallback(container => Registry<IEnemy>.SetInstance(container.Resolve<IRegistry<IEnemy>>()));
        }
    }
}

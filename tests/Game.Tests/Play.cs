using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Enemies;
using Host;
using LifetimeScopes;
using MainRunners;
using Player;
using VContainer;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// A game started through the host, its frames run without pacing and its output captured.
    /// </summary>
    public sealed class Play : IDisposable
    {
        private readonly TextWriter console = Console.Out;
        private readonly StringWriter output = new();
        private readonly GameHost host = new(paced: false);

        public Play(int seed = 1)
        {
            Console.SetOut(output);
            UnityEngine.Random.InitState(seed);
            host.Start();
        }

        public static PlayerState Player => GameScope.Resolver.Resolve<PlayerState>();
        public static GameManager Manager => GameScope.Resolver.Resolve<GameManager>();

        /// <summary>
        /// The enemies of the scene from the left, dead ones included.
        /// </summary>
        public static EnemyContainer[] Enemies =>
            Object.FindObjectsOfType<EnemyContainer>().OrderBy(e => e.transform.position.x).ToArray();

        /// <summary>
        /// Runs the commands and returns what they printed.
        /// </summary>
        public string Do(params string[] commands) => Capture(() => commands.ToList().ForEach(c => host.Execute(c)));

        public string Capture(Action act)
        {
            var text = output.GetStringBuilder();
            var start = text.Length;
            act();
            return text.ToString(start, text.Length - start);
        }

        /// <summary>
        /// Takes chance out of the game: no dodges, misses or criticals.
        /// </summary>
        public static void NoChance()
        {
            Set(Player.Config, "dodgeChance", 0f);
            Set(Player.Config.DefaultAttackSkill, "criticalChance", 0f);
            foreach (var skill in new[] { "skill", "ultimate" }.Select(f => Get(Player.Config.InitialMask, f)))
            {
                Set(skill, "criticalChance", 0f);
            }

            foreach (var config in Enemies.Select(e => e.Config))
            {
                Set(config, "dodgeChance", 0f);
                Set(config.Action, config.Action is HealEnemyAction ? "healMissChance" : "missChance", 0f);
                Set(Get(config.Mask, "skill"), "criticalChance", 0f);
            }
        }

        /// <summary>
        /// Kills the first enemy with the default attack, which puts its mask on the player, and
        /// lets the enemies' turn pass.
        /// </summary>
        public void WearTheEnemiesMask()
        {
            NoChance();
            Enemies[0].Health.Set(1);
            Do("click enemy 1", "wait 5");
        }

        /// <summary>
        /// The distinct changes of the measure that the act brings about within a frame, 100 times.
        /// </summary>
        public SortedSet<float> Rolls(Func<float> measure, Action act)
        {
            var seen = new SortedSet<float>();
            for (var i = 0; i < 100; i++)
            {
                var before = measure();
                act();
                Do("wait 0.02");
                seen.Add(Math.Abs(measure() - before));
            }

            return seen;
        }

        public static object Get(object target, string field) => Field(target, field).GetValue(target);

        public static void Set(object target, string field, object value) => Field(target, field).SetValue(target, value);

        private static FieldInfo Field(object target, string name) =>
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

        public void Dispose() => Console.SetOut(console);
    }
}

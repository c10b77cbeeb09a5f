/*
 * Spawns floating combat text through one scene-wide Singleton instance. Callers pass a world
 * position, plus an amount and a crit flag for damage or heals, and the matching serialized
 * prefab's Spawn places the number there. Miss and dodge spawn text with no amount.
 */
namespace Commons
{
    using DamageNumbersPro;
    using UnityEngine;
    using UnityUtils;
    public class DamageNumberPlayer : Singleton<DamageNumberPlayer>
    {
        [SerializeField] private DamageNumber damageNumberPrefab;
        [SerializeField] private DamageNumber criticalDamageNumberPrefab;
        [SerializeField] private DamageNumber healNumberPrefab;
        [SerializeField] private DamageNumber criticalHealNumberPrefab;
        
        [SerializeField] private DamageNumber missNumberPrefab;
        [SerializeField] private DamageNumber dodgeNumberPrefab;

        public void PlayAtPosition(Vector3 position, int damageAmount, bool isCrit = false)
        {
            // isCrit picks between the two damage prefabs, and heals below make the same choice;
            // no null check is made before Spawn.
            var prefab = isCrit ? criticalDamageNumberPrefab : damageNumberPrefab;
            prefab.Spawn(position, damageAmount);
        }

        public void PlayHealAtPosition(Vector3 position, int healAmount, bool isCrit = false)
        {
            var prefab = isCrit ? criticalHealNumberPrefab : healNumberPrefab;
            prefab.Spawn(position, healAmount);
        }
        
        public void PlayMissAtPosition(Vector3 position)
        {
            missNumberPrefab.Spawn(position);
        }
        public void PlayDodgeAtPosition(Vector3 position)
        {
            dodgeNumberPrefab.Spawn(position);
        }
    }
}

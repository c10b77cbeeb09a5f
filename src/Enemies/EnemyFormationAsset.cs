/*
 * Pairs a formation prefab with one EnemyConfig per container slot, as an asset made from the
 * create menu.
 */
namespace Enemies
{
    using UnityEngine;

    [CreateAssetMenu(fileName = "SO_EnemyFormationConfig", menuName = "Enemies/EnemyFormation")]

    public class EnemyFormationAsset : ScriptableObject
    {
        [SerializeField] EnemyFormation formationPrefab;
        [SerializeField] EnemyConfig[] enemyConfigs;

        public EnemyFormation FormationPrefab => formationPrefab;
        public EnemyConfig[] EnemyConfigs => enemyConfigs;

        void OnValidate()
        {
            if (formationPrefab == null)
                return;
            // Keeps enemyConfigs as long as the prefab's container array on each edit.
            // Array.Resize keeps existing entries up to the new length and fills added slots with
            // default values, so 2 configs against 3 containers become 3.
            if(enemyConfigs.Length != formationPrefab.EnemyContainers.Length)
                System.Array.Resize(ref enemyConfigs, formationPrefab.EnemyContainers.Length);
        }
    }
}

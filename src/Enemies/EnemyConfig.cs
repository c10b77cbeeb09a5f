/*
 * ScriptableObject asset for one enemy type; EnemyFactory instantiates its prefab, and
 * EnemyContainer reads its stats and runs its action.
 */
using Player;
using UnityEngine;

namespace Enemies
{
    [CreateAssetMenu(fileName = "SO_EnemyConfig", menuName = "Enemies/Enemy")]
    public class EnemyConfig : ScriptableObject
    {
        [SerializeField] private GameObject prefab;
        [SerializeField] private MaskAsset mask;
        [Header("Stats")]
        [SerializeField] private int maxHealth = 100;
        [SerializeField] private float damageMultiplier = 1f;
        [SerializeField] private float dodgeChance = 0f;
        /// <summary>
        /// SerializeReference keeps the concrete IEnemyAction class, so this one field can hold an
        /// attack, multi-attack or heal action.
        /// </summary>
        [Header("Action")]
        [SerializeReference] private IEnemyAction action;

        public GameObject Prefab => prefab;
        public MaskAsset Mask => mask;
        public IEnemyAction Action => action;
        public int MaxHealth => maxHealth;
        public float DamageMultiplier => damageMultiplier;
        public float DodgeChance => dodgeChance;
    }
}

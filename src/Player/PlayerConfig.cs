/*
 * Inspector-edited player settings, exposed read-only: the prefab, the starting mask asset, base
 * stats, and the default attack with its icon.
 */
using UnityEngine;

namespace Player
{
    [CreateAssetMenu(fileName = "SO_PlayerConfig", menuName = "Player/PlayerConfig")]
    public class PlayerConfig : ScriptableObject
    {
        [SerializeField] private GameObject playerPrefab;
        [SerializeField] private MaskAsset initialMask;

        [Header("Stats")]
        [SerializeField] private int maxHealth = 100;
        [SerializeField] private float damageMultiplier = 1f;
        [SerializeField] private int healOnKill = 3;
        [SerializeField] private float dodgeChance = 0.05f;

        [Header("Default Attack")]
        [SerializeField] private Sprite defaultAttackIcon;
        /// <summary>
        /// This field is serialized by reference so any IPlayerSkill type can be picked in the
        /// inspector. It has no initializer, so an asset left unset returns null from
        /// DefaultAttackSkill.
        /// </summary>
        [SerializeReference] private IPlayerSkill defaultAttackSkill;

        public GameObject PlayerPrefab => playerPrefab;
        public Sprite DefaultAttackIcon => defaultAttackIcon;
        public IPlayerSkill DefaultAttackSkill => defaultAttackSkill;
        public MaskAsset InitialMask => initialMask;
        public int MaxHealth => maxHealth;
        public float DamageMultiplier => damageMultiplier;
        public int HealOnKill => healOnKill;
        public float DodgeChance => dodgeChance;
    }
}

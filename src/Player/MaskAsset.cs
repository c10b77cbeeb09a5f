/*
 * An inspector-authored mask definition. It holds display data and two serialized skill objects,
 * and builds a runtime mask from them. The regular skill is wrapped with a turn cooldown, while
 * the ultimate is wrapped without one here.
 */
using UnityEngine;

namespace Player
{
    [CreateAssetMenu(fileName = "SO_Mask", menuName = "Player/Mask")]
    public class MaskAsset : ScriptableObject
    {
        [SerializeField] private string maskName = "Default Mask";
        [SerializeField] private MaskType maskType;
        [SerializeField] private Sprite maskSprite;
        [SerializeField] private GameObject maskPrefab;
        
        /// <summary>
        /// SerializeReference lets the inspector store any IPlayerSkill implementation, such as the
        /// attack or heal skill, in this field.
        /// </summary>
        [SerializeReference] private IPlayerSkill skill = new PlayerSingleTargetAttackSkill();
        [SerializeField] private int skillCooldownTurns = 3;
        [Header("Skill")]
        [SerializeField] private Sprite skillIcon;
        
        [SerializeReference] private IPlayerSkill ultimate = new PlayerSingleTargetAttackSkill();
        [Header("Ultimate Skill")]
        [SerializeField] private Sprite ultimateIcon;

        public string MaskName => maskName;
        public MaskType MaskType => maskType;
        public Sprite MaskSprite => maskSprite;
        public GameObject MaskPrefab => maskPrefab;
        public Sprite SkillIcon => skillIcon;
        public Sprite UltimateIcon => ultimateIcon;

        /// <summary>
        /// The returned Mask subscribes its skill to turn-end events in its constructor. Each call
        /// therefore adds a subscription that lasts until that Mask is disposed.
        /// </summary>
        public IMask CreateMask()
        {
            return new Mask(maskName, PlayerSkillWrapper.Skill(skill, skillCooldownTurns), PlayerSkillWrapper.Ultimate(ultimate));
        }
    }
}

namespace Commons
{
    using UnityEngine;
    using UnityUtils;
    /// <summary>
    /// Spawns effect prefabs at a position. Each type needs its own prefab field assigned.
    /// </summary>
    public class VFXPlayer : Singleton<VFXPlayer>
    {
        [SerializeField] private GameObject hitPrefab;
        [SerializeField] private GameObject healWindupPrefab;
        [SerializeField] private GameObject healBurstPrefab;

        public void PlayVFX(VFXType type, Vector3 position)
        {
            var prefab = type switch
            {
                VFXType.HealWindup => healWindupPrefab,
                VFXType.HealBurst => healBurstPrefab,
                _ => hitPrefab
            };
            Instantiate(prefab, position, Quaternion.identity);
        }
    }
}

/*
 * Sets up the enemy's health bar from its container, passing the container's maximum and current
 * health when Initialize is called.
 */
namespace Enemies
{
    using UnityEngine;
    using DamageSystem;
    public  class EnemyInstanceInitializer:MonoBehaviour
    {
        [SerializeField] private HealthBar healthBar;
        public void Initialize(EnemyContainer container)
        {
            healthBar.Initialize(container.Health.Max, container.Health.Current);
        }
    }
}

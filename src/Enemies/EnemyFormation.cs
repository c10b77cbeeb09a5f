/*
 * Holds a fixed group of enemy containers assigned in the inspector and runs their turns. Awake
 * collects the containers that implement IEnemy, and ExecuteActions awaits each living enemy's
 * action one after another in array order. DestroyFormation removes the whole group's GameObject.
 */
namespace Enemies
{
    using Cysharp.Threading.Tasks;
    using UnityEngine;
    using System.Linq;

    public class EnemyFormation : MonoBehaviour, IEnemyFormation
    {
        [SerializeField] EnemyContainer[] enemyContainers = new EnemyContainer[0];

        public EnemyContainer[] EnemyContainers => enemyContainers;
        public IEnemy[] Enemies { get; private set; } = new IEnemy[0];
        public Transform Transform => transform;

        void Awake()
        {
            // Containers that do not implement IEnemy are left out, so Enemies can be shorter than
            // EnemyContainers.
            Enemies = enemyContainers.OfType<IEnemy>().ToArray();
        }
        public void DestroyFormation()
        {
            Destroy(gameObject);
        }
        public async UniTask ExecuteActions()
        {
            foreach (var enemy in Enemies)
                if(enemy.IsAlive)
                    await enemy.ExecuteAction();
        }
    }
}

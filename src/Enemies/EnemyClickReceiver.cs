/*
 * Finds the EnemyContainer on this object or one of its parents and exposes it, caching the result
 * of the lookup.
 */
using UnityEngine;

namespace Enemies
{
    public class EnemyClickReceiver : MonoBehaviour
    {
        private EnemyContainer enemyContainer;

        public EnemyContainer EnemyContainer
        {
            get
            {
                // The lazy lookup covers reads made before Awake has run; a null result is looked
                // up again on the next read.
                if (enemyContainer == null)
                {
                    enemyContainer = GetComponentInParent<EnemyContainer>();
                }

                return enemyContainer;
            }
        }

        private void Awake()
        {
            enemyContainer = GetComponentInParent<EnemyContainer>();
            if (enemyContainer == null)
            {
                Debug.LogError("EnemyClickReceiver could not find EnemyContainer in parent hierarchy.", this);
            }
        }
    }
}

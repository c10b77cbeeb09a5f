using UnityEngine;

namespace Enemies
{
    public interface IEnemyFactory
    {
        GameObject CreateEnemy(EnemyContainer container, EnemyConfig config);
    }
}

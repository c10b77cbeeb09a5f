/*
 * Declares a component whose only behavior comes from its Singleton base.
 */
namespace Enemies
{
    using UnityUtils;
    public class EnemySpawnPoint : Singleton<EnemySpawnPoint>{}
}

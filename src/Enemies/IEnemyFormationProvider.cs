namespace Enemies
{
    public interface IEnemyFormationProvider
    {
        EnemyFormationAsset GetRandomFormation();
    }
}

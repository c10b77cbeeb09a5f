namespace Enemies
{
    public interface IEnemyFormationFactory
    {
        IEnemyFormation CreateFormation(EnemyFormationAsset formationAsset);
    }
}

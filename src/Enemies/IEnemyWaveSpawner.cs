namespace Enemies
{
    public interface IEnemyWaveSpawner
    {
        IEnemyFormation SpawnWave();
    }
}

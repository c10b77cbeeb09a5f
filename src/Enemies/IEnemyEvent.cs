namespace Enemies
{
    public interface IEnemyEvent : IEventMessage
    {
    }
}

using DisposableEvents;

namespace Enemies
{
    public interface IHealth
    {
        float Current { get; }
        float Max { get; }
        IEventSubscriber<float> OnCurrentHealthChanged { get; }
        float Modify(float amount);
        float Set(float amount);
        float SetMax(float amount, bool adjustCurrent = true);
    }
}

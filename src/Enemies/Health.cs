/*
 * Tracks a current value clamped between 0 and a maximum, and publishes the new current value on
 * every Modify or Set, even when clamping leaves it unchanged.
 */
using DisposableEvents;
using UnityEngine;

namespace Enemies
{
    public class Health : IHealth
    {
        public float Current { get; private set; }
        public float Max { get; private set; }

        public IEventSubscriber<float> OnCurrentHealthChanged => onCurrentHealthChanged;
        private readonly DisposableEvent<float> onCurrentHealthChanged = new DisposableEvent<float>();

        public Health(float max)
        {
            Max = max;
            Current = max;
        }

        public float Modify(float amount)
        {
            Current = Mathf.Clamp(Current + amount, 0f, Max);
            onCurrentHealthChanged.Publish(Current);
            return Current;
        }

        public float Set(float amount)
        {
            Current = Mathf.Clamp(amount, 0f, Max);
            onCurrentHealthChanged.Publish(Current);
            return Current;
        }

        /// <summary>
        /// With adjustCurrent, current is refilled to the new maximum through Set, which also
        /// publishes; without it, current can stay above a lowered maximum.
        /// </summary>
        public float SetMax(float amount, bool adjustCurrent = true)
        {
            Max = amount;

            if (adjustCurrent)
            {
                Set(Max);
            }

            return Max;
        }
    }
}

using System;
using DisposableEvents;
using MainRunners;

namespace Player
{
    public class Mask : IMask, IDisposable
    {
        public string Name { get; }
        public PlayerSkillWrapper Skill { get; }
        public PlayerSkillWrapper Ultimate { get; }
        private readonly IDisposable subscriptions;
        
        public Mask(string name, PlayerSkillWrapper skill, PlayerSkillWrapper ultimate)
        {
            Name = name;
            Skill = skill;
            Ultimate = ultimate;
            // Only the regular skill gets turn-end ticks; the ultimate is never notified.
            subscriptions = GlobalEventHub.GetSubscriber<OnTurnEndedEvent>()
                .Subscribe(skill, (s, _) => { s.OnTurnEnded(); });
        }
        
        /// <summary>
        /// PlayerState.EquipMask calls this when a mask is swapped, so the old skill stops
        /// receiving turn-end events.
        /// </summary>
        public void Dispose()
        {
            subscriptions.Dispose();
        }
    }
}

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
        /// Dispose must be called when a mask is swapped, or the old skill keeps receiving turn-end
        /// events.
        /// </summary>
        public void Dispose()
        {
            subscriptions.Dispose();
        }
    }
}

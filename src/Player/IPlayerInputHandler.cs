using DisposableEvents;
using Enemies;
using UnityEngine;

namespace Player
{
    public interface IPlayerInputHandler
    {
        IEventSubscriber<int> OnSelectedSkillChanged { get; }
        IEventSubscriber<IEnemy> OnClickEnemy { get; }
        IEventSubscriber<Void> OnClickPlayer { get; }
        IEventSubscriber<Collider> OnHover { get; }
    }
}

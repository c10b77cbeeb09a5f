/*
 * Defines the messages raised on an enemy's event hub. Each is a readonly struct that exposes its
 * payload both typed and as object. IEnemyEvent<T> supplies GetMessageType as typeof(T), so
 * payload-carrying events only implement Message. OnDeathEvent has no payload: it reports
 * DisposableEvents.Void as its type and returns itself as the message.
 */
namespace Enemies
{
    using DamageSystem;
    using DisposableEvents;
    using System;

    public interface IEnemyEvent<out T> :  IEnemyEvent, IEventMessage<T>, IEventMessage{
        /// <summary>
        /// This explicit default implementation means implementing structs need not declare it, and
        /// it is reachable only through the interface.
        /// </summary>
        Type IEventMessage.GetMessageType() => typeof(T);
    }

    public readonly struct OnTakeDamageEvent : IEnemyEvent<DamageData>
    {
        public DamageData DamageData { get; }
        public OnTakeDamageEvent(DamageData damageData) => DamageData = damageData;
        public DamageData Message => DamageData;
        object IEventMessage.Message => Message;
    }

    public readonly struct OnDeathEvent : IEnemyEvent
    {
        /// <summary>
        /// Holds the default value of this field-less struct, usable wherever a death event is
        /// published.
        /// </summary>
        public static readonly OnDeathEvent Instance;
        public Type GetMessageType() => typeof(DisposableEvents.Void);
        public object Message => this;
    }


    public readonly struct OnEnemyInitializedEvent : IEnemyEvent<EnemyContainer>
    {
        public EnemyContainer Enemy { get; }
        public OnEnemyInitializedEvent(EnemyContainer enemy) => Enemy = enemy;
        public EnemyContainer Message => Enemy;
        object IEventMessage.Message => Message;
    }

    public readonly record struct OnExecuteAction : IEnemyEvent<IEnemyAction>
    {
        public OnExecuteAction(IEnemyAction action)
        {
            Action = action;
        }

        public IEnemyAction Action { get; }
        public IEnemyAction Message => Action;
        object IEventMessage.Message => Message;
    }

    /// <summary>
    /// This is a positional record struct: the Highlight property comes from the primary
    /// constructor, and Message returns it.
    /// </summary>
    public readonly record struct OnHighLight(bool Highlight) : IEnemyEvent<bool>
    {
        public bool Message => Highlight;
        object IEventMessage.Message => Message;
    }
}

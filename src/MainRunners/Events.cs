/*
 * Defines immutable event values for turns, enemies, masks, skills and player health. Each struct
 * with a payload implements IEventMessage<T> by forwarding its one positional property to Message,
 * so a reader can get the payload either typed or, through the explicit non-generic member, as
 * object.
 */
using Enemies;
using Player;

namespace MainRunners
{
    public readonly record struct OnTurnEndedEvent();
    public readonly record struct OnEnemyKilledEvent(IEnemy Enemy) : IEventMessage<IEnemy>
    {
        /// <summary>
        /// The non-generic member returns the typed Message as object, so the int, float and bool
        /// payloads below are boxed when read through it.
        /// </summary>
        object IEventMessage.Message => Message;
        public IEnemy Message => Enemy;
    }

    public readonly record struct OnMaskChangedEvent(MaskAsset NewMask) : IEventMessage<MaskAsset>
    {
        object IEventMessage.Message => Message;
        public MaskAsset Message => NewMask;
    }
    public readonly record struct OnSkillUsedEvent(int SkillIndex) : IEventMessage<int>
    {
        object IEventMessage.Message => Message;
        public int Message => SkillIndex;
    }

    public readonly record struct OnEnemyFormationSpawned(IEnemyFormation EnemyFormation) : IEventMessage<IEnemyFormation>
    {
        object IEventMessage.Message => Message;
        public IEnemyFormation Message => EnemyFormation;
    }

    public readonly record struct OnPlayerHealthChangedEvent(float CurrentHealth) : IEventMessage<float>
    {
        object IEventMessage.Message => Message;
        public float Message => CurrentHealth;
    }

    public readonly record struct OnPlayerHealedEvent(int HealAmount) : IEventMessage<int>
    {
        object IEventMessage.Message => Message;
        public int Message => HealAmount;
    }

    public readonly record struct OnPlayerDamagedEvent(int DamageAmount) : IEventMessage<int>
    {
        object IEventMessage.Message => Message;
        public int Message => DamageAmount;
    }
    
    public readonly record struct OnHighlightPlayer(bool Highlight) : IEventMessage<bool>
    {
        object IEventMessage.Message => Message;
        public bool Message => Highlight;
    }
    
    /// <summary>
    /// Like OnTurnEndedEvent, these two carry no payload and do not implement IEventMessage, so
    /// only their type conveys meaning.
    /// </summary>
    public readonly record struct OnGameOverEvent();
    public readonly record struct OnMissEvent();

}

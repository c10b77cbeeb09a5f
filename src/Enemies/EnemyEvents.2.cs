using Manager;
using UnityEngine;
using Utils;

namespace Enemies
{
    public readonly record struct OnExecuteAction : IEnemyEvent<IEnemyAction>
    {
        public OnExecuteAction(IEnemyAction action)
        {
            Action = action;
        }

        public IEnemyAction Action { get; }
        public IEnemyAction Message => Action;
        /// <summary>
        /// Non-generic listeners read the same action as object.
        /// </summary>
        object IEventMessage.Message => Message;
    }

    public readonly record struct OnHighLight(bool Highlight) : IEnemyEvent<bool>
    {
        public bool Message => Highlight;
        /// <summary>
        /// Here the flag is boxed.
        /// </summary>
        object IEventMessage.Message => Message;
    }
}

/*
 * Pairs an untyped message view with a generic one whose default GetMessageType returns T.
 */
using System;

namespace Enemies
{
    public interface IEventMessage
    {
        object Message { get; }
        Type GetMessageType();
    }

    public interface IEventMessage<out T> : IEventMessage
    {
        T Message { get; }

        Type IEventMessage.GetMessageType() => typeof(T);
    }
}

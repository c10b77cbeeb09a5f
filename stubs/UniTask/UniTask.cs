// Stand-in for UniTask: awaitable tasks whose delays end on the frame loop's game time; nothing runs on another thread.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using Cysharp.Threading.Tasks.CompilerServices;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    [AsyncMethodBuilder(typeof(AsyncUniTaskMethodBuilder))]
    public readonly struct UniTask
    {
        private readonly UniTaskSource source;

        internal UniTask(UniTaskSource source)
        {
            this.source = source;
        }

        public static UniTask CompletedTask => default;

        public static UniTask Delay(int millisecondsDelay) => Delay(TimeSpan.FromMilliseconds(millisecondsDelay));

        public static UniTask Delay(TimeSpan delayTimeSpan)
        {
            var source = new UniTaskSource();
            Engine.Schedule((float)delayTimeSpan.TotalSeconds, null, source.SetResult);
            return new UniTask(source);
        }

        public Awaiter GetAwaiter() => new(source);

        public readonly struct Awaiter : ICriticalNotifyCompletion
        {
            private readonly UniTaskSource source;

            internal Awaiter(UniTaskSource source)
            {
                this.source = source;
            }

            public bool IsCompleted => source == null || source.IsCompleted;

            /// <summary>
            /// Here a task can be awaited any number of times, while UniTask allows a task to be
            /// awaited only once and can throw on a second await.
            /// </summary>
            public void GetResult() => source?.GetResult();

            public void OnCompleted(Action continuation) => source.OnCompleted(continuation);

            public void UnsafeOnCompleted(Action continuation) => source.OnCompleted(continuation);
        }
    }

    [AsyncMethodBuilder(typeof(AsyncUniTaskVoidMethodBuilder))]
    public readonly struct UniTaskVoid
    {
        public void Forget()
        {
        }
    }

    internal sealed class UniTaskSource
    {
        private Action continuation;
        private Exception error;

        public bool IsCompleted { get; private set; }

        public void SetResult()
        {
            IsCompleted = true;
            var next = continuation;
            continuation = null;
            next?.Invoke();
        }

        public void SetException(Exception exception)
        {
            error = exception;
            SetResult();
        }

        public void GetResult()
        {
            if (error != null)
            {
                ExceptionDispatchInfo.Throw(error);
            }
        }

        public void OnCompleted(Action next)
        {
            if (IsCompleted)
            {
                next();
            }
            else
            {
                continuation += next;
            }
        }
    }
}

namespace Cysharp.Threading.Tasks.CompilerServices
{
    public struct AsyncUniTaskMethodBuilder
    {
        private UniTaskSource source;

        public static AsyncUniTaskMethodBuilder Create() => default;

        /// <summary>
        /// A method that finished without awaiting has no source: its task is already complete.
        /// </summary>
        public UniTask Task => new(source);

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine =>
            stateMachine.MoveNext();

        public void SetStateMachine(IAsyncStateMachine stateMachine)
        {
        }

        public void SetResult() => source?.SetResult();

        public void SetException(Exception exception)
        {
            source ??= new UniTaskSource();
            source.SetException(exception);
        }

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            // The source exists before the state machine is boxed, so the copy and Task share it.
            source ??= new UniTaskSource();
            awaiter.OnCompleted(((IAsyncStateMachine)stateMachine).MoveNext);
        }

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine =>
            AwaitOnCompleted(ref awaiter, ref stateMachine);
    }

    public struct AsyncUniTaskVoidMethodBuilder
    {
        public static AsyncUniTaskVoidMethodBuilder Create() => default;

        public UniTaskVoid Task => default;

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine =>
            stateMachine.MoveNext();

        public void SetStateMachine(IAsyncStateMachine stateMachine)
        {
        }

        public void SetResult()
        {
        }

        /// <summary>
        /// Nothing awaits a UniTaskVoid, so an exception that escapes it is logged.
        /// </summary>
        public void SetException(Exception exception) => Debug.LogException(exception);

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine =>
            awaiter.OnCompleted(((IAsyncStateMachine)stateMachine).MoveNext);

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine =>
            awaiter.OnCompleted(((IAsyncStateMachine)stateMachine).MoveNext);
    }
}

// Stand-in for PrimeTween: delays and value tweens advanced each frame by the game time.
using System;
using UnityEngine;

namespace PrimeTween
{
    public enum Ease
    {
        Linear
    }

    public readonly struct Tween
    {
        private readonly Handle handle;

        private Tween(Handle handle) => this.handle = handle;

        public static Tween Delay(float duration) => Start(duration, null);

        public static Tween Custom(float startValue, float endValue, float duration, Action<float> onValueChange, Ease ease) =>
            Start(duration, t => onValueChange(startValue + (endValue - startValue) * t));

        public Tween OnComplete(Action onComplete)
        {
            handle.OnComplete += onComplete;
            return this;
        }

        /// <summary>
        /// Stops the tween where it is, without completing it; a default or finished tween is left
        /// as it is.
        /// </summary>
        public void Stop()
        {
            if (handle != null)
            {
                handle.Stopped = true;
            }
        }

        private static Tween Start(float duration, Action<float> progress)
        {
            var handle = new Handle();
            Engine.Schedule(duration, t => { if (!handle.Stopped) progress?.Invoke(t); },
                () => { if (!handle.Stopped) handle.OnComplete?.Invoke(); });
            return new Tween(handle);
        }

        private sealed class Handle
        {
            public Action OnComplete;
            public bool Stopped;
        }
    }
}

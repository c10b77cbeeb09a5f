// Stand-in for PrimeTween: delays and value tweens advanced each frame by the game time.
using System;
using UnityEngine;

namespace PrimeTween
{
    public enum Ease
    {
        Linear
    }

    public sealed class Tween
    {
        private Action onComplete;

        public static Tween Delay(float duration) => Start(duration, null);

        public static Tween Custom(float startValue, float endValue, float duration, Action<float> onValueChange, Ease ease) =>
            Start(duration, t => onValueChange(startValue + (endValue - startValue) * t));

        public Tween OnComplete(Action onComplete)
        {
            this.onComplete += onComplete;
            return this;
        }

        private static Tween Start(float duration, Action<float> progress)
        {
            var tween = new Tween();
            Engine.Schedule(duration, progress, () => tween.onComplete?.Invoke());
            return tween;
        }
    }
}

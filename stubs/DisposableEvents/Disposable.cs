// Stand-in for DisposableEvents.Disposables: a builder that gathers subscriptions into one IDisposable.
using System;
using System.Collections.Generic;

namespace DisposableEvents.Disposables
{
    public static class Disposable
    {
        public static DisposableBuilder CreateBuilder() => new(new List<IDisposable>());

        public static void AddTo(this IDisposable disposable, ref DisposableBuilder builder) => builder.Add(disposable);
    }

    public readonly struct DisposableBuilder
    {
        private readonly List<IDisposable> disposables;

        internal DisposableBuilder(List<IDisposable> disposables)
        {
            this.disposables = disposables;
        }

        public DisposableBuilder Add(IDisposable disposable)
        {
            disposables.Add(disposable);
            return this;
        }

        public IDisposable Build() => new Composite(disposables.ToArray());

        private sealed class Composite : IDisposable
        {
            private readonly IDisposable[] disposables;

            public Composite(IDisposable[] disposables)
            {
                this.disposables = disposables;
            }

            public void Dispose() => Array.ForEach(disposables, d => d.Dispose());
        }
    }
}

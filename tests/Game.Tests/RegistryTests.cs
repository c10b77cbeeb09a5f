/*
 * Checks the order of a Registry's events as items come and go, including the first-in and
 * last-out events and the count.
 */
using System.Collections.Generic;
using Commons;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public class RegistryTests
    {
        [Fact]
        public void EventsComeInOrderWithFirstInLastOutAndCount()
        {
            var registry = new Registry<string>();
            var seen = new List<string>();
            registry.OnRegister.Subscribe(s => seen.Add("register " + s));
            registry.OnRegisterFirst.Subscribe(s => seen.Add("first " + s));
            registry.OnUnregister.Subscribe(s => seen.Add("unregister " + s));
            registry.OnUnRegisterLast.Subscribe(s => seen.Add("last " + s));
            registry.OnCountChanged.Subscribe(n => seen.Add("count " + n));

            registry.Register("a");
            // The disposable from GetUnregisterDisposable unregisters b when it is disposed.
            registry.Register("b").GetUnregisterDisposable("b").Dispose();
            // a is still registered, so Any is true here.
            Assert.True(((IRegistry<string>)registry).Any);
            registry.Unregister("a");

            // First follows register, last follows unregister, and count comes after both for each
            // change.
            Assert.Equal(new[]
            {
                "register a", "first a", "count 1",
                "register b", "count 2",
                "unregister b", "count 1",
                "unregister a", "last a", "count 0"
            }, seen);
            Assert.Empty(registry.All);
            Assert.False(((IRegistry<string>)registry).Any);
        }
    }
}

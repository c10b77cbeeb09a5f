/*
 * A field-free readonly struct used as a marker value: every instance equals every other, hashes
 * to 0 and prints "OnHealEvent { }".
 */
using System;

namespace MainRunners
{
    public readonly struct OnHealEvent : IEquatable<OnHealEvent>
    {
        public override string ToString() {
            return $"{nameof(OnHealEvent)} {{ }}";
        }

        private bool PrintMembers(System.Text.StringBuilder builder)
        {
            // False because there are no members to print.
            return false;
        }

        public static bool operator ==(OnHealEvent left, OnHealEvent right) {
            return left.Equals(right);
        }

        public static bool operator !=(OnHealEvent left, OnHealEvent right) {
            return !(left == right);
        }
        public override int GetHashCode() {
            return 0;
        }

        public override bool Equals(object obj) {
            return obj is OnHealEvent @event && Equals(@event);
        }

        public bool Equals(OnHealEvent other) {
            // With no fields, any two instances are indistinguishable, so equality is
            // unconditional.
            return true;
        }
    }
}

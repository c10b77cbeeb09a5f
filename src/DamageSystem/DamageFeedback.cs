/*
 * A mutable value type pairing an amount with a fatal flag, given member-wise value equality, a
 * bracketed text form and two-value deconstruction.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace DamageSystem
{
    public struct DamageFeedback : IEquatable<DamageFeedback>
    {
        public float DamageAmount { get; set; }
        public bool IsFatal { get; set; }

        public DamageFeedback(float DamageAmount, bool IsFatal = false) {
            this.DamageAmount = DamageAmount;
            this.IsFatal = IsFatal;
        }

        public override readonly string ToString() {
            var builder = new StringBuilder();
            builder.Append(nameof(DamageFeedback));
            builder.Append(" { ");
            // The member printer always reports output, so the text ends with a space before the
            // brace, as in "DamageFeedback { DamageAmount = 3, IsFatal = True }".
            if (PrintMembers(builder)) {
                builder.Append(' ');
            }
            builder.Append('}');
            return builder.ToString();
        }

        private readonly bool PrintMembers(StringBuilder builder) {
            builder.Append("DamageAmount = ");
            // Formatted with the current culture, so decimal separators vary by machine.
            builder.Append(DamageAmount.ToString());
            builder.Append(", IsFatal = ");
            builder.Append(IsFatal.ToString());
            return true;
        }

        public static bool operator ==(DamageFeedback left, DamageFeedback right) {
            return left.Equals(right);
        }

        public static bool operator !=(DamageFeedback left, DamageFeedback right) {
            return !(left == right);
        }

        public override readonly int GetHashCode() {
            // The bool hash is 1 for true and 0 for false, so two values with equal amounts differ
            // in hash by exactly 1 when only IsFatal differs.
            return EqualityComparer<float>.Default.GetHashCode(DamageAmount) * -1521134295
                + EqualityComparer<bool>.Default.GetHashCode(IsFatal);
        }

        public override readonly bool Equals(object obj) {
            return obj is DamageFeedback feedback && Equals(feedback);
        }

        public readonly bool Equals(DamageFeedback other) {
            // Float comparison here counts NaN equal to NaN and 0 equal to -0, matching how the
            // hash treats them.
            return EqualityComparer<float>.Default.Equals(DamageAmount, other.DamageAmount)
                && EqualityComparer<bool>.Default.Equals(IsFatal, other.IsFatal);
        }

        /// <summary>
        /// Supports var (amount, fatal) = feedback; the out names match the properties.
        /// </summary>
        public readonly void Deconstruct(out float DamageAmount, out bool IsFatal) {
            DamageAmount = this.DamageAmount;
            IsFatal = this.IsFatal;
        }
    }
}

/*
 * A mutable value type holding one hit's amount, critical flag and source, with member-wise value
 * equality, a bracketed text form and deconstruction into three values. Equality and hashing go
 * through each member's default comparer, so the source compares by its runtime type's Equals,
 * which is reference identity unless overridden; the two methods must stay in step.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace DamageSystem
{
    public struct DamageData : IEquatable<DamageData>
    {
        public float DamageAmount { get; set; }
        public bool IsCritical { get; set; }
        public IDamageable SourceDamageable { get; set; }

        public DamageData(float DamageAmount, bool IsCritical = false, IDamageable SourceDamageable = null) {
            this.DamageAmount = DamageAmount;
            this.IsCritical = IsCritical;
            this.SourceDamageable = SourceDamageable;
        }

        public override readonly string ToString() {
            var builder = new StringBuilder();
            builder.Append(nameof(DamageData));
            builder.Append(" { ");
            // PrintMembers always returns true here, so a space always precedes the closing brace,
            // e.g. "DamageData { DamageAmount = 5, IsCritical = False, SourceDamageable = Foo }".
            if (PrintMembers(builder)) {
                builder.Append(' ');
            }
            builder.Append('}');
            return builder.ToString();
        }

        private readonly bool PrintMembers(StringBuilder builder) {
            builder.Append("DamageAmount = ");
            // float.ToString uses the current culture, so 2.5 may print as "2,5".
            builder.Append(DamageAmount.ToString());
            builder.Append(", IsCritical = ");
            builder.Append(IsCritical.ToString());
            builder.Append(", SourceDamageable = ");
            // The object cast selects Append(object), which calls the source's ToString and
            // appends nothing for a null source.
            builder.Append((object)SourceDamageable);
            return true;
        }

        public static bool operator ==(DamageData left, DamageData right) {
            return left.Equals(right);
        }

        public static bool operator !=(DamageData left, DamageData right) {
            return !(left == right);
        }

        public override readonly int GetHashCode() {
            // Folds members in declaration order, multiplying the running hash by -1521134295
            // before adding the next; overflow wraps unless checked arithmetic is enabled.
            return (EqualityComparer<float>.Default.GetHashCode(DamageAmount) * -1521134295
                + EqualityComparer<bool>.Default.GetHashCode(IsCritical)) * -1521134295
                + EqualityComparer<IDamageable>.Default.GetHashCode(SourceDamageable);
        }

        public override readonly bool Equals(object obj) {
            return obj is DamageData data && Equals(data);
        }

        public readonly bool Equals(DamageData other) {
            // The float comparer treats NaN as equal to NaN, unlike ==, so a damage value of NaN
            // still equals itself.
            return EqualityComparer<float>.Default.Equals(DamageAmount, other.DamageAmount)
                && EqualityComparer<bool>.Default.Equals(IsCritical, other.IsCritical)
                && EqualityComparer<IDamageable>.Default.Equals(SourceDamageable, other.SourceDamageable);
        }

        /// <summary>
        /// Lets callers write var (amount, crit, source) = data.
        /// </summary>
        public readonly void Deconstruct(out float DamageAmount, out bool IsCritical, out IDamageable SourceDamageable) {
            DamageAmount = this.DamageAmount;
            IsCritical = this.IsCritical;
            SourceDamageable = this.SourceDamageable;
        }
    }
}

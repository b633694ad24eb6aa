/*
 * Pairs a bool with a display label for binding. Equality and hashing use Value only, so two
 * instances with different labels compare equal.
 */
using System;

namespace Zalvidex.Mobile.Models
{
    public class BooleanValueBindingModel : IEquatable<BooleanValueBindingModel>
    {
        public bool Value { get; set; }

        public string Label { get; set; }

        public bool Equals(BooleanValueBindingModel other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return Value == other.Value;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // The exact type check keeps a subclass instance from equalling a base instance.
            if (obj.GetType() != GetType())
                return false;

            return Equals((BooleanValueBindingModel)obj);
        }

        /// <summary>
        /// The hash depends only on Value, so instances that Equals treats as equal share a hash.
        /// </summary>
        public override int GetHashCode() => Value.GetHashCode() * 397;
    }
}

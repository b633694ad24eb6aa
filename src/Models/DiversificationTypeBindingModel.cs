/*
 * Pairs a DiversificationTypes value with a display label. Instances compare equal and hash alike
 * whenever their Value matches, whatever their labels.
 */
using System;

namespace Zalvidex.Mobile.Models
{
    public class DiversificationTypeBindingModel : IEquatable<DiversificationTypeBindingModel>
    {
        public DiversificationTypes Value { get; set; }

        public string Label { get; set; }

        public bool Equals(DiversificationTypeBindingModel other)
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

            return Equals((DiversificationTypeBindingModel)obj);
        }

        /// <summary>
        /// The enum's underlying integer is the hash, so equal values share a hash.
        /// </summary>
        public override int GetHashCode() => (int) Value;
    }
}

/*
 * Wraps a long ID in a value type whose equality, hashing, ordering and ToString all use only that
 * ID, so it can serve as a key in dictionaries and sorted collections.
 */
using System;
using System.Collections.Generic;

namespace Services.Effect
{
    public readonly struct EffectIdentifier : IEqualityComparer<EffectIdentifier>, IComparable<EffectIdentifier>, IEquatable<EffectIdentifier>
    {
        public readonly long ID;
        
        public EffectIdentifier(long id)
        {
            this.ID = id;
        }
        
        /// <summary>
        /// Equality goes through operator ==, which compares the IDs only.
        /// </summary>
        public bool Equals(EffectIdentifier other)
        {
            return this == other;
        }
        
        public override bool Equals(object obj)
        {
            if(obj is EffectIdentifier other)
                return this == other;
            return false;
        }

        public override int GetHashCode()
        {
            return ID.GetHashCode();
        }

        public override string ToString()
        {
            return ID.ToString();
        }
        
        /// <summary>
        /// The comparer form compares its two arguments and ignores the instance it is called on.
        /// </summary>
        public bool Equals(EffectIdentifier x, EffectIdentifier y)
        {
            return x.ID == y.ID;
        }

        public int GetHashCode(EffectIdentifier obj)
        {
            return ID.GetHashCode();
        }
        
        /// <summary>
        /// Orders by the numeric ID, so 3 sorts before 10.
        /// </summary>
        public int CompareTo(EffectIdentifier other)
        {
            return ID.CompareTo(other.ID);
        }
        
        public static bool operator ==(EffectIdentifier a, EffectIdentifier b)
        {
            return a.ID == b.ID;
        }
        
        public static bool operator !=(EffectIdentifier a, EffectIdentifier b)
        {
            return !(a == b);
        }
    }
}

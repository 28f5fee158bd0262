/*
 * Wraps System.Version so app versions can be compared with operators. Every operator goes through
 * Compare, which orders null below any version and treats two nulls as equal.
 */
using System;

namespace GARBEZO
{
    /// <summary>
    /// An app version such as "1.2.3" or "1.2.3.45", parsed and compared as System.Version does
    /// (at least major.minor; a missing part counts lower than 0).
    /// </summary>
    public sealed class Version : IComparable<Version>
    {
        readonly System.Version mVersion;

        public Version(string version)
        {
            // Throws on null, on fewer than two parts, or on a part that is not a non-negative
            // number.
            mVersion = new System.Version(version);
        }

        /// <summary>
        /// "1.2" has build -1, so it sorts below "1.2.0", and Equals is false for the pair.
        /// </summary>
        public int CompareTo(Version other) => other is null ? 1 : mVersion.CompareTo(other.mVersion);
        public override bool Equals(object obj) => obj is Version v && CompareTo(v) == 0;
        public override int GetHashCode() => mVersion.GetHashCode();
        public override string ToString() => mVersion.ToString();

        static int Compare(Version a, Version b) => a is null ? (b is null ? 0 : -1) : a.CompareTo(b);
        public static bool operator >=(Version a, Version b) => Compare(a, b) >= 0;
        public static bool operator <=(Version a, Version b) => Compare(a, b) <= 0;
        public static bool operator >(Version a, Version b) => Compare(a, b) > 0;
        public static bool operator <(Version a, Version b) => Compare(a, b) < 0;
        public static bool operator ==(Version a, Version b) => Compare(a, b) == 0;
        public static bool operator !=(Version a, Version b) => Compare(a, b) != 0;
    }
}

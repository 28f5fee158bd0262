using System;

namespace GameCommon
{
    /// <summary>
    /// An error code as it travels in messages (an int); the named codes are the static fields of
    /// ErrCodeCommon and ErrCode. Zero is success, and a code reads as true when it is success, as
    /// its callers test it (`if (!code) return code;`).
    /// </summary>
    public readonly struct ErrorCode : IEquatable<ErrorCode>
    {
        public static readonly ErrorCode Success = new ErrorCode(0);

        private readonly int mValue;

        public ErrorCode(int value)
        {
            mValue = value;
        }

        public static implicit operator ErrorCode(int value) => new ErrorCode(value);
        public static implicit operator int(ErrorCode code) => code.mValue;
        public static implicit operator bool(ErrorCode code) => code.mValue == 0;

        public static bool operator ==(ErrorCode a, ErrorCode b) => a.mValue == b.mValue;
        public static bool operator !=(ErrorCode a, ErrorCode b) => a.mValue != b.mValue;

        public bool Equals(ErrorCode other) => mValue == other.mValue;
        public override bool Equals(object obj) => obj is ErrorCode other && Equals(other);
        public override int GetHashCode() => mValue;
        public override string ToString() => mValue.ToString();
    }
}

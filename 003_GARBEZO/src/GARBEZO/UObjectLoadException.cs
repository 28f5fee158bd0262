/*
 * Exception for a failed asset load that records the requested type, the asset path and a
 * ResourceLoadErrorCode. The three constructors set all three values and differ only in the
 * message and inner exception passed to the base class.
 */
using System;

namespace GARBEZO
{
    public class UObjectLoadException : Exception
    {
        public Type Type { get; }
        public string AssetPath { get; }
        public ResourceLoadErrorCode ErrorCode { get; }

        public UObjectLoadException(Type type, string assetPath, ResourceLoadErrorCode errorCode)
        {
            this.Type = type;
            this.AssetPath = assetPath;
            this.ErrorCode = errorCode;
        }

        public UObjectLoadException(Type type, string assetPath, ResourceLoadErrorCode errorCode, string message)
            : base(message)
        {
            this.Type = type;
            this.AssetPath = assetPath;
            this.ErrorCode = errorCode;
        }

        public UObjectLoadException(Type type, string assetPath, ResourceLoadErrorCode errorCode, string message, Exception innerException)
            : base(message, innerException)
        {
            this.Type = type;
            this.AssetPath = assetPath;
            this.ErrorCode = errorCode;
        }

        /// <summary>
        /// Appends the type, path and code to the standard exception text, so they appear even when
        /// the message is the default one.
        /// </summary>
        public override string ToString() =>
            $"{base.ToString()}, Type: {this.Type}, AssetPath: {this.AssetPath}, ErrorCode: {this.ErrorCode}";
    }
}

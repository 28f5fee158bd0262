namespace GARBEZO.Google.Protobuf
{
    /// <summary>
    /// The wire types under the names that some generated files pass to WriteTag.
    /// </summary>
    public static class ProtoFormat
    {
        public const WireFormat.WireType VARINT = WireFormat.WireType.Varint;
        public const WireFormat.WireType FIXED64 = WireFormat.WireType.Fixed64;
        public const WireFormat.WireType LENGTH_DELIMITED = WireFormat.WireType.LengthDelimited;
        public const WireFormat.WireType FIXED32 = WireFormat.WireType.Fixed32;
    }
}

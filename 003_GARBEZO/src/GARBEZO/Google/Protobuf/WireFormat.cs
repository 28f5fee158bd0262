/*
 * Packs and unpacks protobuf tags: MakeTag combines a field number and wire type, and the two
 * getters split a tag back with a mask and a shift. CodedInputStream and CodedOutputStream use
 * these to read and write every tag.
 */
namespace GARBEZO.Google.Protobuf
{
    /// <summary>
    /// A tag is the field number shifted left by 3, with the wire type in the low 3 bits.
    /// </summary>
    public static class WireFormat
    {
        public const int TagTypeBits = 3;
        public const uint TagTypeMask = (1 << TagTypeBits) - 1;

        public enum WireType : uint
        {
            Varint = 0,
            Fixed64 = 1,
            LengthDelimited = 2,
            StartGroup = 3,
            EndGroup = 4,
            Fixed32 = 5,

            /// <summary>
            /// These are aliases with the same values, so either spelling compares equal.
            /// </summary>
            WIRETYPE_VARINT = Varint,
            WIRETYPE_FIXED64 = Fixed64,
            WIRETYPE_LENGTH_DELIMITED = LengthDelimited,
            WIRETYPE_START_GROUP = StartGroup,
            WIRETYPE_END_GROUP = EndGroup,
            WIRETYPE_FIXED32 = Fixed32,
        }

        public static uint MakeTag(int fieldNumber, WireType wireType)
        {
            // Field 5 with LengthDelimited gives (5 << 3) | 2 = 42; GetTagWireType(42) is 42 & 7 =
            // 2 and GetTagFieldNumber(42) is 5.
            return (uint)(fieldNumber << TagTypeBits) | (uint)wireType;
        }

        public static WireType GetTagWireType(uint tag)
        {
            return (WireType)(tag & TagTypeMask);
        }

        public static int GetTagFieldNumber(uint tag)
        {
            return (int)(tag >> TagTypeBits);
        }
    }
}

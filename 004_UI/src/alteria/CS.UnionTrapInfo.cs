/*
 * Holds a trap's level and experience as two int32 protobuf varint fields, 1 and 2 (tags 8 and
 * 16). Encode writes each only when it is non-zero, and Decode zeroes both before its tag loop, so
 * a missing field reads as 0 and unknown tags are skipped.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class UnionTrapInfo : IMessage
    {
        public int trapLv { get; set; }

        public int trapExp { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (trapLv != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(trapLv);
            }
            if (trapExp != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(trapExp);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            trapLv = 0;
            trapExp = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        reader.SkipLastField();
                        break;
                    case 8:
                        trapLv = reader.ReadInt32();
                        break;
                    case 16:
                        trapExp = reader.ReadInt32();
                        break;
                }
            }
        }

        /// <summary>
        /// Reset sets the same defaults as the start of Decode.
        /// </summary>
        public void Reset()
        {
            trapLv = 0;
            trapExp = 0;
        }

    }

}

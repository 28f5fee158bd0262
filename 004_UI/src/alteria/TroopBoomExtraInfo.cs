/*
 * Converts a 32-bit skill config ID and a 64-bit union ID to and from the protobuf wire format.
 * Zeros are omitted on Encode and restored as defaults in Decode and Reset.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class TroopBoomExtraInfo : IMessage
    {
        public int skillCfgID { get; set; }

        public long unionID { get; set; }

        /// <summary>
        /// For example, skillCfgID = 7 and unionID = 0 produce only tag 8 and the value 7, and
        /// decoding that yields unionID 0.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.skillCfgID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(this.skillCfgID);
            }

            if (this.unionID != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.unionID);
            }

        }

        public void Decode(CodedInputStream reader)
        {
            // Both fields are zeroed before the loop, so values from an earlier Decode don't
            // survive into this one.
            this.skillCfgID = (int)0;
            this.unionID = 0L;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        {
                            this.skillCfgID = reader.ReadInt32();
                            break;
                        }
                    case 16:
                        {
                            this.unionID = reader.ReadInt64();
                            break;
                        }
                    default:
                        {
                            reader.SkipLastField();
                            break;
                        }
                }
            }

        }

        public void Reset()
        {
            this.skillCfgID = 0;
            this.unionID = 0L;

        }
    }
}

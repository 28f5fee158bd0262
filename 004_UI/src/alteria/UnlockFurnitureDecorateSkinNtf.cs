/*
 * Notification carrying one decoration skin ID as protobuf field 1; it is written only when
 * non-zero, read back as zero when absent, and unknown tags are skipped.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
	public sealed class UnlockFurnitureDecorateSkinNtf: IMessage {
        /// <summary>
        /// 皮肤ID
        /// </summary>
                public int skinID { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if(skinID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(skinID);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // Reset before reading, so decoding into the same instance cannot keep an older skin
            // ID.
            skinID = 0;
            uint tag;
            while((tag = reader.ReadTag()) != 0u)
            {
                switch (tag)
                {
                case 8:
                    skinID = reader.ReadInt32();
                    break;
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        public void Reset()
        {
            skinID = 0;
        }
    }
}

/*
 * Converts an emoji ID, an end time and a scene ID to and from the protobuf wire format. Encode
 * writes fields 1 to 3 only when non-zero, and Decode and Reset put all three back to zero.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class TroopEmojiInfo : IMessage
    {
        public int emojiID { get; set; }

        public long endTime { get; set; }

        public long sceneID { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.emojiID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(this.emojiID);
            }

            if (this.endTime != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.endTime);
            }

            if (this.sceneID != 0L)
            {
                writer.WriteTag(24);
                writer.WriteInt64(this.sceneID);
            }

        }

        /// <summary>
        /// Decoding reads tags until ReadTag returns 0. Tag 8 is read as 32-bit and tags 16 and 24
        /// as 64-bit, matching Encode, and any other tag is skipped.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.emojiID = (int)0;
            this.endTime = 0L;
            this.sceneID = 0L;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        {
                            this.emojiID = reader.ReadInt32();
                            break;
                        }
                    case 16:
                        {
                            this.endTime = reader.ReadInt64();
                            break;
                        }
                    case 24:
                        {
                            this.sceneID = reader.ReadInt64();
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

        /// <summary>
        /// Reset sets the same defaults Decode starts from, so a reset object encodes to no bytes.
        /// </summary>
        public void Reset()
        {
            this.emojiID = 0;
            this.endTime = 0L;
            this.sceneID = 0L;

        }
    }
}

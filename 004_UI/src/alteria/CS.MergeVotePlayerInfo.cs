/*
 * Records one player's merge vote (player id, class id and agree flag) and encodes it as protobuf
 * varint fields 1 to 3 (tags 8, 16 and 24). Default values of zero and false are not written.
 * Decode resets all three before reading, so a missing field reads as its default, and unknown
 * tags are skipped.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class MergeVotePlayerInfo : IMessage
    {
        public long playerId { get; set; }

        public int classId { get; set; }

        public bool agree { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (playerId != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(playerId);
            }
            if (classId != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(classId);
            }
            // A vote of false is carried by the field being absent, not by an explicit false on
            // the wire.
            if (agree)
            {
                writer.WriteTag(24);
                writer.WriteBool(agree);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            playerId = 0L;
            classId = 0;
            agree = false;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        reader.SkipLastField();
                        break;
                    case 8:
                        playerId = reader.ReadInt64();
                        break;
                    case 16:
                        classId = reader.ReadInt32();
                        break;
                    case 24:
                        agree = reader.ReadBool();
                        break;
                }
            }
        }

        public void Reset()
        {
            playerId = 0L;
            classId = 0;
            agree = false;
        }

    }

}

/*
 * Pairs a begin time with two MergeVoteUnionInfo records, inviteUnionInfo and beInviteUnionInfo,
 * and encodes them in protobuf form. beginTime is varint field 1 (tag 8). The two records are
 * nested messages in fields 2 and 3 (tags 18 and 26), each framed by WriteMessageStart and
 * WriteMessageEnd around its own Encode. A null record is left out entirely, and Decode sets both
 * to null before reading, so an absent one stays null rather than becoming an empty object.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class UnionMergeActivityVoteInfo : IMessage
    {
        public long beginTime { get; set; }

        public MergeVoteUnionInfo inviteUnionInfo { get; set; }

        public MergeVoteUnionInfo beInviteUnionInfo { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (beginTime != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(beginTime);
            }
            if (inviteUnionInfo != null)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                if (inviteUnionInfo != null)
                {
                    inviteUnionInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if (beInviteUnionInfo != null)
            {
                writer.WriteTag(26);
                writer.WriteMessageStart();
                if (beInviteUnionInfo != null)
                {
                    beInviteUnionInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            beginTime = 0L;
            inviteUnionInfo = null;
            beInviteUnionInfo = null;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        reader.SkipLastField();
                        break;
                    case 8:
                        beginTime = reader.ReadInt64();
                        break;
                    case 18:
                        // Each occurrence of tag 18 replaces inviteUnionInfo with a new object, so
                        // only the last one in the stream is kept.
                        inviteUnionInfo = new MergeVoteUnionInfo();
                        if (reader.ReadMessageStart())
                        {
                            inviteUnionInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 26:
                        // Tag 26 is handled the same way. If ReadMessageStart returns false, the
                        // object stays in its constructed, empty state.
                        beInviteUnionInfo = new MergeVoteUnionInfo();
                        if (reader.ReadMessageStart())
                        {
                            beInviteUnionInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                }
            }
        }

        public void Reset()
        {
            beginTime = 0L;
            inviteUnionInfo = null;
            beInviteUnionInfo = null;
        }

    }

}

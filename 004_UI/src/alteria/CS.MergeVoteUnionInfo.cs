/*
 * Groups a union id with the list of MergeVotePlayerInfo votes and encodes both in protobuf form.
 * The id is varint field 1 (tag 8). Each vote is its own occurrence of repeated field 2 (tag 18,
 * which is 2 shifted left 3 bits plus wire type 2), framed by WriteMessageStart and
 * WriteMessageEnd around the vote's own Encode. Decode clears the list and appends votes in stream
 * order, so order is kept across a round trip.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class MergeVoteUnionInfo : IMessage
    {
        public long unionId { get; set; }

        public List<MergeVotePlayerInfo> playerVoteInfos { get; private set; } = new List<MergeVotePlayerInfo>();

        public void Encode(CodedOutputStream writer)
        {
            if (unionId != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(unionId);
            }
            foreach (var i in playerVoteInfos)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                // A null vote is written as an empty frame and decodes as a new
                // MergeVotePlayerInfo with all defaults.
                if (i != null)
                {
                    i.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            unionId = 0L;
            playerVoteInfos.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        reader.SkipLastField();
                        break;
                    case 8:
                        unionId = reader.ReadInt64();
                        break;
                    case 18:
                        MergeVotePlayerInfo item_playerVoteInfos = null;
                        item_playerVoteInfos = new MergeVotePlayerInfo();
                        if (reader.ReadMessageStart())
                        {
                            item_playerVoteInfos.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        playerVoteInfos.Add(item_playerVoteInfos);
                        break;
                }
            }
        }

        public void Reset()
        {
            unionId = 0L;
            playerVoteInfos.Clear();
        }

    }

}

/*
 * A reply holding an error code and a list of union players. errCode is written as tag 8032 only
 * when non-zero, and each player as tag 10 (field 1, length-delimited) wrapping its own encoding,
 * in list order. Decode clears both through Reset, refills invites in the order the tags arrive
 * and skips unknown tags.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// Reply to PullUnionInvitesReq: the players the union has invited.
    /// </summary>
    public sealed class PullUnionInvitesAck : IResponse
    {
        public int errCode { get; set; }
        public List<UnionPlayer> invites { get; private set; } = new List<UnionPlayer>();

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            // Every entry, a null one included, adds one tag 10 message, so the decoded count
            // equals the encoded count.
            foreach (var it in invites)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                it?.Encode(writer);
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            Reset();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032:
                        errCode = reader.ReadInt32();
                        break;
                    case 10:
                    {
                        var item = new UnionPlayer();
                        // If ReadMessageStart returns false, the player keeps its defaults and is
                        // still added.
                        if (reader.ReadMessageStart())
                        {
                            item.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        invites.Add(item);
                        break;
                    }
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            errCode = 0;
            invites.Clear();
        }
    }
}

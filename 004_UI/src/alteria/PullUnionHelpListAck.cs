/*
 * A reply holding an error code and a list of union help infos, with no other fields. errCode goes
 * out as tag 8032 (field 1004, varint) when non-zero, and each info as a nested tag 10 message
 * (field 1, length-delimited). Decode resets both, then appends one info per tag 10 in stream
 * order.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// Reply to PullUnionHelpListReq: the union's open help requests.
    /// </summary>
    public sealed class PullUnionHelpListAck : IResponse
    {
        public int errCode { get; set; }
        public List<UnionHelpInfo> infos { get; private set; } = new List<UnionHelpInfo>();

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            foreach (var it in infos)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                // A null info still produces an empty nested message, read back as an info with
                // default fields.
                it?.Encode(writer);
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // Without this Reset, infos from an earlier decode would stay in front of the new
            // ones.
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
                        var item = new UnionHelpInfo();
                        if (reader.ReadMessageStart())
                        {
                            item.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        infos.Add(item);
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
            infos.Clear();
        }
    }
}

/*
 * A reply with an error code and a list of verify battle record infos. The list is written as
 * repeated tag 10, one nested message per record, after errCode as tag 8032 (1004 << 3 | 0), and a
 * zero errCode is omitted. Decode resets first, so an absent errCode reads as 0 and only the
 * current stream's records remain, in stream order.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// Reply to PullVerifyBattleRecordsReq: the player's strength-verify battle records.
    /// </summary>
    public sealed class PullVerifyBattleRecordsAck : IResponse
    {
        public int errCode { get; set; }
        /// <summary>
        /// The setter is private, so callers fill or clear this same list rather than assigning a
        /// new one.
        /// </summary>
        public List<VerifyBattleRecordInfo> records { get; private set; } = new List<VerifyBattleRecordInfo>();

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            foreach (var it in records)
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
                        // Each tag 10 yields one new record object, which is added even when its
                        // body is not read.
                        var item = new VerifyBattleRecordInfo();
                        if (reader.ReadMessageStart())
                        {
                            item.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        records.Add(item);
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
            records.Clear();
        }
    }
}

/*
 * A reply with an error code, a unit id and a list of occupation records, encoded as tag 8032 for
 * errCode, tag 8 for unitId and one nested tag 18 message per record. Zero numbers are left out
 * and come back as 0 because Decode calls Reset before reading. Records are appended in stream
 * order, and unknown tags are skipped.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// Reply to PullWonderOccupyRecordsReq: the occupation records of one wonder unit.
    /// </summary>
    public sealed class PullWonderOccupyRecordsAck : IResponse
    {
        public int errCode { get; set; }
        public long unitId { get; set; }
        public List<WonderOccupyRecord> records { get; private set; } = new List<WonderOccupyRecord>();

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if (unitId != 0)
            {
                // Tag 8 is field 1 with varint wire type (1 << 3 | 0 = 8), so unitId 0 never
                // reaches the wire.
                writer.WriteTag(8);
                writer.WriteInt64(unitId);
            }
            foreach (var it in records)
            {
                writer.WriteTag(18);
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
                    case 8:
                        unitId = reader.ReadInt64();
                        break;
                    case 18:
                    {
                        // A new record for each tag 18 keeps list entries separate, and a null
                        // record on encode comes back here as one with default fields.
                        var item = new WonderOccupyRecord();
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
            unitId = 0;
            records.Clear();
        }
    }
}

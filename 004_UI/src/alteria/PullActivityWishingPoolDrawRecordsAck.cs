/*
 * A reply carrying an error code, an activity id and a list of draw records, encoded with errCode
 * as tag 8032, activityId as tag 8 and each record as a nested tag 18 message. Decode resets all
 * three first, then appends one record per tag 18 in stream order, so the list keeps the sender's
 * order and a reused instance starts empty.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// Reply with the draw records of a wishing pool activity.
    /// </summary>
    public sealed class PullActivityWishingPoolDrawRecordsAck : IResponse
    {
        public int errCode { get; set; }
        public long activityId { get; set; }
        public List<ActivityWishingPoolDrawRecord> records { get; private set; } = new List<ActivityWishingPoolDrawRecord>();

        public void Encode(CodedOutputStream writer)
        {
            // 8032 is field 1004 with varint wire type (1004 << 3 | 0); a zero errCode is not
            // written and decodes back to 0.
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if (activityId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(activityId);
            }
            foreach (var it in records)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                // A null entry still writes an empty nested message, which decodes as a record
                // with default fields, not as null.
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
                        activityId = reader.ReadInt64();
                        break;
                    case 18:
                    {
                        var item = new ActivityWishingPoolDrawRecord();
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
            activityId = 0;
            records.Clear();
        }
    }
}

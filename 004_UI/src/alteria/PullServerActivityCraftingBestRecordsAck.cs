/*
 * Carries a reply for the best records of a crafting activity: an error code, the activity id and
 * a list of record items. Encode writes errCode as tag 8032 (field 1004, varint), activityId as
 * tag 8 and each item as a nested tag 18 message, leaving out zero numbers. Decode clears
 * everything through Reset and rebuilds the list in stream order.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// Reply to PullServerActivityCraftingBestRecordsReq: the server's best records of the activity.
    /// </summary>
    public sealed class PullServerActivityCraftingBestRecordsAck : IResponse
    {
        public int errCode { get; set; }
        public long activityId { get; set; }
        /// <summary>
        /// The list object is never replaced; Reset clears it and Decode appends to it, so
        /// references to records stay live across decodes.
        /// </summary>
        public List<ServerActivityCraftingBestRecordItem> records { get; private set; } = new List<ServerActivityCraftingBestRecordItem>();

        public void Encode(CodedOutputStream writer)
        {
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
                        var item = new ServerActivityCraftingBestRecordItem();
                        // When ReadMessageStart returns false the item is still added with its
                        // default fields, so each tag 18 in the stream yields one list entry.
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

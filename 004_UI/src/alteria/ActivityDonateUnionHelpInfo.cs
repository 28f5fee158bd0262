/*
 * Serializes a map from long keys to per-player help records as protobuf field 1 (tag 10), with
 * one length-delimited entry per pair. Each entry nests the value's own encoding inside a second
 * frame under tag 18, so the nested Encode and Decode only ever see their own fields. Decode
 * clears the map and rebuilds it, skipping any top-level tag other than 10.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
namespace alteria
{
    public sealed class ActivityDonateUnionHelpInfo : IMessage
    {
        public Dictionary<long, ActivityDonatePlayerHelpInfo> playerHelpInfo { get; private set; } = new Dictionary<long, ActivityDonatePlayerHelpInfo>();

        public void Encode(CodedOutputStream writer)
        {
            foreach (var item in playerHelpInfo) 
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (item.Key != 0) 
                {
                    writer.WriteTag(8);
                    writer.WriteInt64(item.Key);
                }

                // A null value writes no field 2 at all. The reader then leaves value as null, so
                // null entries survive a round trip.
                if (item.Value != null) 
                {
                    writer.WriteTag(18);
                    writer.WriteMessageStart();
                    if (item.Value != null) 
                    {
                        item.Value.Encode(writer);
                    }

                    writer.WriteMessageEnd();
                }

                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            playerHelpInfo.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0) 
            {
                if (tag == 10) 
                {
                    if (reader.ReadMessageStart()) 
                    {
                        long key = 0;
                        ActivityDonatePlayerHelpInfo value = null;
                        uint tag2;
                        while ((tag2 = reader.ReadTag()) != 0) 
                        {
                            switch (tag2) 
                            {
                                case 8: 
                                    key = reader.ReadInt64();
                                    break;
                                case 18: 
                                    // The value is created before its frame is opened, so a tag 18
                                    // whose frame is not started still stores an empty record
                                    // instead of null. A second tag 18 in one entry replaces the
                                    // first rather than merging with it.
                                    value = new ActivityDonatePlayerHelpInfo();
                                    if (reader.ReadMessageStart()) 
                                    {
                                        value.Decode(reader);
                                        reader.ReadMessageEnd(false);
                                    }

                                    break;
                                default:
                                    reader.SkipLastField();
                                    break;
                            }
                        }

                        playerHelpInfo.Add(key, value);
                        reader.ReadMessageEnd(false);
                    }
                }
                else 
                {
                    reader.SkipLastField();
                }
            }
        }

        public void Reset()
        {
            playerHelpInfo.Clear();
        }
    }
}

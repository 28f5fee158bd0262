/*
 * Holds two maps and an int for a battle pass score record and converts them to and from the
 * protobuf wire format. Each map is written as repeated length-delimited entries, one per pair,
 * with the key as inner field 1 and the value as inner field 2. The int goes out as a varint under
 * outer field 2. Decode clears everything and rebuilds the maps entry by entry, while Reset clears
 * them without reading.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{ 
    public sealed class ActivityBattlePassScoreData : IMessage
    {
        public Dictionary<int, int> receivedIds { get; private set; } = new Dictionary<int, int>();

        public int purchased { get; set; }

        public Dictionary<long, ActivityBattlePassScoreRewardType> giftId2RewardType { get; private set; } = new Dictionary<long, ActivityBattlePassScoreRewardType>();

        public void Encode(CodedOutputStream writer)
        {
            // Every pair becomes its own tag 10 block. For {5: 3} the block holds tag 8, 5, tag
            // 16, 3, while a pair {0: 0} leaves the block empty.
            foreach (var item in receivedIds)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                {
                    if (item.Key != 0)
                    {
                        writer.WriteTag(8);
                        writer.WriteInt32(item.Key);
                    }

                    if (item.Value != 0)
                    {
                        writer.WriteTag(16);
                        writer.WriteInt32(item.Value);
                    }
                }
                writer.WriteMessageEnd();
            }

            // Tag 16 here is outer field 2 as a varint. It is separate from the inner tag 16 used
            // for map values inside the entry blocks.
            if (purchased != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(purchased);
            }

            foreach (var item in giftId2RewardType)
            {
                writer.WriteTag(26);
                writer.WriteMessageStart();
                {
                    if (item.Key != 0)
                    {
                        writer.WriteTag(8);
                        writer.WriteInt64(item.Key);
                    }

                    // The enum goes out as its int value. Member 0 is omitted like any other zero
                    // and decodes back as 0.
                    if (item.Value != 0)
                    {
                        writer.WriteTag(16);
                        writer.WriteEnum((int)item.Value);
                    }
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            receivedIds.Clear();
            purchased = 0;
            giftId2RewardType.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        // repeated Dictionary field
                        if (reader.ReadMessageStart())
                        {
                            // Key and value start at 0 for each entry, so a missing inner field
                            // decodes as 0 and not as the previous entry's data.
                            int itemKey = 0;
                            int itemValue = 0;
                            uint itemTag;
                            while ((itemTag = reader.ReadTag()) != 0)
                            {
                                switch (itemTag)
                                {
                                    case 8:
                                        itemKey = reader.ReadInt32();
                                        break;
                                    case 16:
                                        itemValue = reader.ReadInt32();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // Dictionary.Add throws if the same key arrives in two entries. It is
                            // also reached when the block held no tags, which adds key 0 with
                            // value 0.
                            receivedIds.Add(itemKey, itemValue);
                            reader.ReadMessageEnd();
                        }
                        break;
                    case 16:
                        purchased = reader.ReadInt32();
                        break;
                    case 26:
                        // repeated Dictionary field
                        if (reader.ReadMessageStart())
                        {
                            long itemKey = 0;
                            ActivityBattlePassScoreRewardType itemValue = 0;
                            uint itemTag;
                            while ((itemTag = reader.ReadTag()) != 0)
                            {
                                switch (itemTag)
                                {
                                    case 8:
                                        itemKey = reader.ReadInt64();
                                        break;
                                    case 16:
                                        // The int from ReadEnum is cast without a range check, so
                                        // a number that is not declared in
                                        // ActivityBattlePassScoreRewardType is kept as it is.
                                        itemValue = (ActivityBattlePassScoreRewardType)reader.ReadEnum();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            giftId2RewardType.Add(itemKey, itemValue);
                            reader.ReadMessageEnd();
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            receivedIds.Clear();
            purchased = 0;
            giftId2RewardType.Clear();
        }
    }
}

/*
 * Serializes three integer counters and a long-to-long map in protobuf wire format. Scalars are
 * written only when nonzero. Each map entry is written as its own length-delimited submessage,
 * with the key as field 1 and the value as field 2. Decode clears every field first and then
 * consumes tags in any order until ReadTag returns 0, so a reused instance never keeps values from
 * an earlier message. Reset does the same clearing without reading.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
namespace alteria
{
    public sealed class ActivityDonatePlayerHelpInfo : IMessage
    {
        public int itemId { get; set; }

        public int totalNum { get; set; }

        public int leftNum { get; set; }

        /// <summary>
        /// The private setter keeps this dictionary instance for the object's lifetime; Decode and
        /// Reset empty it in place rather than replacing it.
        /// </summary>
        public Dictionary<long, long> giftInfo { get; private set; } = new Dictionary<long, long>();

        public void Encode(CodedOutputStream writer)
        {
            if (itemId != 0) 
            {
                writer.WriteTag(8);
                writer.WriteInt32(itemId);
            }

            if (totalNum != 0) 
            {
                writer.WriteTag(16);
                writer.WriteInt32(totalNum);
            }

            if (leftNum != 0) 
            {
                writer.WriteTag(24);
                writer.WriteInt32(leftNum);
            }

            // Each entry gets one tag 34 (field 4, wire type 2), and an empty map writes nothing.
            // A zero key or value is left out of the entry and reads back as 0.
            foreach (var item in giftInfo) 
            {
                writer.WriteTag(34);
                writer.WriteMessageStart();
                if (item.Key != 0) 
                {
                    writer.WriteTag(8);
                    writer.WriteInt64(item.Key);
                }

                if (item.Value != 0) 
                {
                    writer.WriteTag(16);
                    writer.WriteInt64(item.Value);
                }

                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            itemId = 0;
            totalNum = 0;
            leftNum = 0;
            giftInfo.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0) 
            {
                switch (tag) 
                {
                    case 8: 
                        itemId = reader.ReadInt32();
                        break;
                    case 16: 
                        totalNum = reader.ReadInt32();
                        break;
                    case 24: 
                        leftNum = reader.ReadInt32();
                        break;
                    case 34: 
                        if (reader.ReadMessageStart()) 
                        {
                            // Key and value start at 0. An entry that omits either field, as
                            // Encode does for zero, therefore still decodes to the same pair.
                            long key = 0;
                            long value = 0;
                            uint tag2;
                            while ((tag2 = reader.ReadTag()) != 0) 
                            {
                                switch (tag2) 
                                {
                                    case 8: 
                                        key = reader.ReadInt64();
                                        break;
                                    case 16: 
                                        value = reader.ReadInt64();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // Dictionary.Add throws if the key is already present. A stream that
                            // carries the same key in two entries makes Decode fail rather than
                            // overwrite the earlier value.
                            giftInfo.Add(key, value);
                            reader.ReadMessageEnd(false);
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
            itemId = 0;
            totalNum = 0;
            leftNum = 0;
            giftInfo.Clear();
        }
    }
}

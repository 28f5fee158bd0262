/*
 * Defines two wire-format messages for shop special events. ShopSpecialEventEntry holds an event
 * config ID and a creation time as varint fields 1 and 2. ShopSpecialEventData holds an int-to-int
 * map as field 1 plus a list of those entries as field 2. Its Encode delegates each list element
 * to ShopSpecialEventEntry.Encode inside message markers, and its Decode builds a new entry for
 * each field-2 occurrence and calls ShopSpecialEventEntry.Decode on it. Both types clear their
 * state at the start of Decode, so decoding into a reused object replaces rather than merges.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class ShopSpecialEventEntry : IMessage
    {
        public int eventCfgID { get; set; }
        public long createTime { get; set; }
        public void Encode(CodedOutputStream writer)
        {
            // Only non-zero values are written. An entry with both fields zero encodes as no bytes
            // at all and decodes back to zeros.
            if (eventCfgID != 0)
            {
                writer.WriteTag(1 << 3 | (int) WireFormat.WireType.Varint);
                writer.WriteInt32(eventCfgID);
            }
            if (createTime != 0)
            {
                writer.WriteTag(2 << 3 | (int) WireFormat.WireType.Varint);
                writer.WriteInt64(createTime);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            eventCfgID = default;
            createTime = default;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 1 << 3 | (int) WireFormat.WireType.Varint:
                        eventCfgID = reader.ReadInt32();
                        break;
                    case 2 << 3 | (int) WireFormat.WireType.Varint:
                        createTime = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        public void Reset()
        {
            eventCfgID = default;
            createTime = default;
        }
    }
    public sealed class ShopSpecialEventData : IMessage
    {
        /// <summary>
        /// The private setter keeps this instance for the object's lifetime, and Decode and Reset
        /// clear it in place.
        /// </summary>
        public Dictionary<int, int> eventAccumActiveDuration { get; private set; } = new Dictionary<int, int>();

        public List<ShopSpecialEventEntry> eventEntries { get; private set; } = new List<ShopSpecialEventEntry>();

        public void Encode(CodedOutputStream writer)
        {
            // Each pair is its own field-1 entry with tag 10 (1 << 3 | 2). Inside it the key is
            // field 1 and the value field 2, each omitted when zero.
            foreach(var pair in eventAccumActiveDuration)
            {
                writer.WriteTag(1 << 3 | (int) WireFormat.WireType.LengthDelimited);
                writer.WriteMessageStart();
                if (pair.Key != 0)
                {
                    writer.WriteTag(1 << 3 | (int) WireFormat.WireType.Varint);
                    writer.WriteInt32(pair.Key);
                }
                if (pair.Value != 0)
                {
                    writer.WriteTag(2 << 3 | (int) WireFormat.WireType.Varint);
                    writer.WriteInt32(pair.Value);
                }
                writer.WriteMessageEnd();
            }
            // A null element still produces a field-2 tag with nothing between the markers. Decode
            // therefore adds an all-zero entry in its place rather than null, and list order is
            // kept.
            foreach(var re in eventEntries)
            {
                writer.WriteTag(2 << 3 | (int) WireFormat.WireType.LengthDelimited);
                writer.WriteMessageStart();
                if (re != null)
                {
                    re.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }
        public void Decode(CodedInputStream reader)
        {
            eventAccumActiveDuration.Clear();
            eventEntries.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 1 << 3 | (int) WireFormat.WireType.LengthDelimited:
                    {
                        if (reader.ReadMessageStart())
                        {
                            int key = default (int);
                            int value = default (int);
                            uint _tag_;
                            while ((_tag_ = reader.ReadTag()) != 0)
                            {
                                switch (_tag_)
                                {
                                    case 1 << 3 | (int) WireFormat.WireType.Varint:
                                        key = reader.ReadInt32();
                                        break;
                                    case 2 << 3 | (int) WireFormat.WireType.Varint:
                                        value = reader.ReadInt32();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Add throws on a key already present, so duplicate keys in the stream
                            // stop decoding partway.
                            eventAccumActiveDuration.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 2 << 3 | (int) WireFormat.WireType.LengthDelimited:
                    {
                        ShopSpecialEventEntry item = default;
                        // The item is added even when ReadMessageStart returns false, so each
                        // field-2 tag yields exactly one list element, possibly all zeros.
                        item = new ShopSpecialEventEntry();
                        if (reader.ReadMessageStart())
                        {
                            item.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        eventEntries.Add(item);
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
            eventAccumActiveDuration.Clear();
            eventEntries.Clear();
        }
    }
}

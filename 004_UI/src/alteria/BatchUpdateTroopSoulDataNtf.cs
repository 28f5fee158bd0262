/*
 * Sends a batch of per-troop soul data keyed by a long ID. Encode writes each dictionary entry as
 * its own nested field 1 block, holding the key as field 1 and the value as nested field 2, which
 * is the usual protobuf map layout. Decode clears the dictionary and rebuilds it entry by entry,
 * and Reset empties it. The setter is private, so callers fill the one dictionary instance.
 */
using System.Collections.Generic;

namespace alteria
{
    public sealed class BatchUpdateTroopSoulDataNtf : GARBEZO.Google.Protobuf.IMessage
    {
        public Dictionary<long, TroopSoulData> updateSoulDatas { get; private set; } = new Dictionary<long, TroopSoulData>(); // 要更新的生命数据
        
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            foreach (var item in updateSoulDatas)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                // A zero key is left out; the decoder starts index at 0L, so the entry still comes
                // back under key 0.
                if (item.Key != 0L)
                {
                    writer.WriteTag(8);
                    writer.WriteInt64(item.Key);
                }
                // A null value is left out of the entry, and the decoder then adds the key with a
                // null value.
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
        
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            updateSoulDatas.Clear();
            
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        if (reader.ReadMessageStart())
                        {
                            // index and value start at the defaults Encode omits, so a missing key
                            // or value field decodes to 0 or null.
                            var index = 0L;var value = default(TroopSoulData);
                            uint t;
                            while ((t = reader.ReadTag()) != 0)
                            {
                                switch (t)
                                {
                                    case 8:
                                        index = reader.ReadInt64();
                                        break;
                                    case 18:
                                        value = new TroopSoulData();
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
                            // Dictionary.Add throws ArgumentException if the stream repeats a key,
                            // so each key must appear once per message; an entry is only added
                            // when ReadMessageStart returns true.
                            updateSoulDatas.Add(index, value);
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
            updateSoulDatas.Clear();
        }
    }
}

/*
 * Holds an impeachment record: a player id, a start time, and a map from player id to
 * ImpeachVoteType, with protobuf encoding. The two scalars are varint fields 1 and 2 (tags 8 and
 * 16). The map is written as repeated field 3 (tag 26), where each entry is a nested message with
 * the key as its field 1 and the value as its field 2. Decode rebuilds all three from scratch,
 * clearing the map before reading.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class ImpeachInfo : IMessage
    {
        public long impeachPlayerID { get; set; }

        public long impeachStartTime { get; set; }

        public Dictionary<long, ImpeachVoteType> voteInfos { get; private set; } = new Dictionary<long, ImpeachVoteType>();

        public void Encode(CodedOutputStream writer)
        {
            if (impeachPlayerID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(impeachPlayerID);
            }
            if (impeachStartTime != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(impeachStartTime);
            }
            foreach (KeyValuePair<long, ImpeachVoteType> kv in voteInfos)
            {
                writer.WriteTag(26);
                writer.WriteMessageStart();
                // Inside an entry, key 0 and enum value 0 are omitted. The decoder fills an
                // omitted key with 0 and an omitted value with ImpeachVoteType.None.
                if (kv.Key != 0L)
                {
                    writer.WriteTag(8);
                    writer.WriteInt64(kv.Key);
                }
                if ((int)kv.Value != 0)
                {
                    writer.WriteTag(16);
                    writer.WriteEnum((int)kv.Value);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            impeachPlayerID = 0L;
            impeachStartTime = 0L;
            voteInfos.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        reader.SkipLastField();
                        break;
                    case 8:
                        impeachPlayerID = reader.ReadInt64();
                        break;
                    case 16:
                        impeachStartTime = reader.ReadInt64();
                        break;
                    case 26:
                        if (reader.ReadMessageStart())
                        {
                            // Each entry starts from these defaults, so a field missing from one
                            // entry never carries over from the previous one.
                            long dictKey = 0L;
                            ImpeachVoteType dictValue = ImpeachVoteType.None;
                            uint dictTag;
                            while ((dictTag = reader.ReadTag()) != 0)
                            {
                                switch (dictTag)
                                {
                                    default:
                                        reader.SkipLastField();
                                        break;
                                    case 8:
                                        dictKey = reader.ReadInt64();
                                        break;
                                    case 16:
                                        dictValue = (ImpeachVoteType)reader.ReadEnum();
                                        break;
                                }
                            }
                            // Entries are added, not assigned, into a map that was cleared at the
                            // start. Add therefore throws ArgumentException if the stream repeats
                            // a key.
                            voteInfos.Add(dictKey, dictValue);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                }
            }
        }

        public void Reset()
        {
            impeachPlayerID = 0L;
            impeachStartTime = 0L;
            voteInfos.Clear();
        }

    }

}

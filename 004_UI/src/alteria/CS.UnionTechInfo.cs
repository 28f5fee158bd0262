/*
 * Holds a union's technology state: a map from int id to UnionTechnology, the research in
 * progress, a recommended research id, and a RankSlotItemData in selfRankSlot. Encode writes the
 * map as repeated field 1 (tag 10), one nested entry per pair. It then writes researchingInfo as
 * field 2 (tag 18), recommendResearchID as varint field 3 (tag 24) and selfRankSlot as field 4
 * (tag 34). Decode clears or nulls everything first, then rebuilds each member from the tags it
 * finds, creating new nested objects as it goes.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class UnionTechInfo : IMessage
    {
        public Dictionary<int, UnionTechnology> techs { get; private set; } = new Dictionary<int, UnionTechnology>();

        public UnionTechResearchingInfo researchingInfo { get; set; }

        public int recommendResearchID { get; set; }

        public RankSlotItemData selfRankSlot { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            foreach (KeyValuePair<int, UnionTechnology> kv in techs)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                // Within an entry, key 0 is omitted, and a null UnionTechnology leaves out the
                // value field. Decode then reads them back as 0 and null.
                if (kv.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(kv.Key);
                }
                if (kv.Value != null)
                {
                    writer.WriteTag(18);
                    writer.WriteMessageStart();
                    if (kv.Value != null)
                    {
                        kv.Value.Encode(writer);
                    }
                    writer.WriteMessageEnd();
                }
                writer.WriteMessageEnd();
            }
            if (researchingInfo != null)
            {
                // Tag 18 is also the value tag inside each map entry. The two never clash, because
                // entry fields are read by the inner loop while the outer loop sees only top-level
                // tags.
                writer.WriteTag(18);
                writer.WriteMessageStart();
                if (researchingInfo != null)
                {
                    researchingInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if (recommendResearchID != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(recommendResearchID);
            }
            if (selfRankSlot != null)
            {
                writer.WriteTag(34);
                writer.WriteMessageStart();
                if (selfRankSlot != null)
                {
                    selfRankSlot.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // The map is cleared in place because its setter is private. The other members are
            // reset so that missing fields end at their defaults.
            techs.Clear();
            researchingInfo = null;
            recommendResearchID = 0;
            selfRankSlot = null;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        reader.SkipLastField();
                        break;
                    case 10:
                        if (reader.ReadMessageStart())
                        {
                            // Key and value restart at 0 and null for every entry, so one entry's
                            // fields never leak into the next.
                            int dictKey = 0;
                            UnionTechnology dictValue = default(UnionTechnology);
                            uint dictTag;
                            while ((dictTag = reader.ReadTag()) != 0)
                            {
                                switch (dictTag)
                                {
                                    default:
                                        reader.SkipLastField();
                                        break;
                                    case 8:
                                        dictKey = reader.ReadInt32();
                                        break;
                                    case 18:
                                        dictValue = new UnionTechnology();
                                        if (reader.ReadMessageStart())
                                        {
                                            dictValue.Decode(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                }
                            }
                            // Add throws ArgumentException if the stream holds two entries with
                            // the same key, including two that both omit the key.
                            techs.Add(dictKey, dictValue);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 18:
                        // A repeated tag 18 at this level replaces researchingInfo, keeping only
                        // the last one read.
                        researchingInfo = new UnionTechResearchingInfo();
                        if (reader.ReadMessageStart())
                        {
                            researchingInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 24:
                        recommendResearchID = reader.ReadInt32();
                        break;
                    case 34:
                        selfRankSlot = new RankSlotItemData();
                        if (reader.ReadMessageStart())
                        {
                            selfRankSlot.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                }
            }
        }

        public void Reset()
        {
            techs.Clear();
            researchingInfo = null;
            recommendResearchID = 0;
            selfRankSlot = null;
        }

    }

}

/*
 * Holds a shared hero in wire form: its HeroData, a map from long ids to HeroEquipData, a
 * HeroExtraInfo and two season numbers. Encode writes the nested messages only when they are not
 * null and the numbers only when they are not zero. Each map pair is written as its own nested
 * record. Decode first clears the same fields Reset clears, then reads tags until ReadTag returns
 * 0.
 */
using Bson;

namespace alteria
{
    /// <summary>
    /// 英雄分享信息
    /// </summary>
    public sealed class ChatShareHeroInfo : GARBEZO.Google.Protobuf.IMessage
    {
        public HeroData heroInfo { get; set; }
        public System.Collections.Generic.Dictionary<long, HeroEquipData> heroEquipDatas { get; private set; } = new System.Collections.Generic.Dictionary<long, HeroEquipData>();
        public HeroExtraInfo heroExtraInfo { get; set; }
        public int seasonNum { get; set; }
        public long seasonHeroVal { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (heroInfo != null)
            {
                // 10 is (1 << 3) | 2, field 1 as a nested record.
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (heroInfo != null) heroInfo.Encode(writer);
                writer.WriteMessageEnd();
            }
            foreach (var kv in heroEquipDatas)
            {
                // Outer tag 18 is field 2, the map. Inside each entry the key uses tag 8 and the
                // value again uses tag 18, the entry's own field 2, so the same number means
                // different things at the two levels.
                writer.WriteTag(18);
                writer.WriteMessageStart();
                if (kv.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt64(kv.Key);
                }
                // A null value leaves the entry with only its key.
                if (kv.Value != null)
                {
                    writer.WriteTag(18);
                    writer.WriteMessageStart();
                    if (kv.Value != null) kv.Value.Encode(writer);
                    writer.WriteMessageEnd();
                }
                writer.WriteMessageEnd();
            }
            if (heroExtraInfo != null)
            {
                writer.WriteTag(26);
                writer.WriteMessageStart();
                if (heroExtraInfo != null) heroExtraInfo.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (seasonNum != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt32(seasonNum);
            }
            if (seasonHeroVal != 0L)
            {
                writer.WriteTag(40);
                writer.WriteInt64(seasonHeroVal);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            heroInfo = null;
            heroEquipDatas.Clear();
            heroExtraInfo = null;
            seasonNum = 0;
            seasonHeroVal = 0L;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        // heroInfo is replaced even when no record opens, so a tag 10 with nothing
                        // readable gives an empty HeroData, not null.
                        heroInfo = new HeroData();
                        if (reader.ReadMessageStart())
                        {
                            heroInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            long kk2 = 0;
                            // An entry without its value field is stored with a null
                            // HeroEquipData, and one without its key is stored under 0.
                            HeroEquipData kvv2 = null;
                            uint tag2;
                            while ((tag2 = reader.ReadTag()) != 0)
                            {
                                switch (tag2)
                                {
                                    case 8:
                                        kk2 = reader.ReadInt64();
                                        break;
                                    case 18:
                                        kvv2 = new HeroEquipData();
                                        if (reader.ReadMessageStart())
                                        {
                                            kvv2.Decode(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField(); break;
                                }
                            }
                            // Dictionary.Add throws when the key is already in the map, so two
                            // entries with one key end the decode with an exception.
                            heroEquipDatas.Add(kk2, kvv2);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 26:
                        heroExtraInfo = new HeroExtraInfo();
                        if (reader.ReadMessageStart())
                        {
                            heroExtraInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    // 32 and 40 are fields 4 and 5 as varints; absent ones keep the 0 set at the
                    // top of Decode.
                    case 32:
                        seasonNum = reader.ReadInt32();
                        break;
                    case 40:
                        seasonHeroVal = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField(); break;
                }
            }
        }

        /// <summary>
        /// Clears the same fields as the top of Decode, leaving an instance that encodes to
        /// nothing.
        /// </summary>
        public void Reset()
        {
            heroInfo = null;
            heroEquipDatas.Clear();
            heroExtraInfo = null;
            seasonNum = 0;
            seasonHeroVal = 0L;
        }
    }
}

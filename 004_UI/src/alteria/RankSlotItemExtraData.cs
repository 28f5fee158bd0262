/*
 * Extra detail for a ranking entry: a list of RankBmItemData entries, a total price, one HeroData
 * with its equipment map, and a HeroExtraInfo. Encode writes the list and the map as one nested
 * length-delimited entry per element. Decode clears the collections and rebuilds them, using the
 * same tags: 10 for the list, 16 for the price, 26 for the hero, 34 for the equipment map and 42
 * for the extra info. Clone produces a copy through ProtoUtility.
 */
using System.Collections.Generic;
using GameCommon;
using alteria;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    // 排行榜条目额外数据
    public sealed class RankSlotItemExtraData : IMessage
    {
        /// <summary>
        /// The private setter means Decode and Reset clear the list in place rather than replace
        /// it, so a reference a caller holds sees the cleared contents.
        /// </summary>
        public List<RankBmItemData> rankBmItemDatas { get; private set; } = new List<RankBmItemData>();
        public long blackMarketTotalPrice { get; set; }
        public HeroData heroData { get; set; }
        public Dictionary<long, HeroEquipData> heroEquipDatas { get; private set; } = new Dictionary<long, HeroEquipData>();
        public HeroExtraInfo heroExtraInfo { get; set; }
        
        public RankSlotItemExtraData Clone()
        {
            return ProtoUtility.Clone(this);
        }

        public void Encode(CodedOutputStream writer)
        {
            // rankBmItemDatas
            foreach (var elem in rankBmItemDatas)
            {
                // Each element is its own field-1 entry (tag 10). A null element still writes an
                // empty sub-message, which Decode turns into a default RankBmItemData rather than
                // null.
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (elem != null)
                {
                    elem.Encode(writer);
                }

                writer.WriteMessageEnd();
            }

            // blackMarketTotalPrice
            if (blackMarketTotalPrice != default)
            {
                writer.WriteTag(16);
                writer.WriteInt64(blackMarketTotalPrice);
            }

            // heroData
            if (heroData != null)
            {
                writer.WriteTag(26);
                writer.WriteMessageStart();
                if (heroData != null)
                {
                    heroData.Encode(writer);
                }

                writer.WriteMessageEnd();
            }

            // heroEquipDatas
            foreach (var kv in heroEquipDatas)
            {
                // Entries follow the protobuf map layout: the key is entry field 1 as a varint
                // (tag 8) and the value is entry field 2 as a sub-message (tag 18). A key of 0 or
                // a null value is omitted from the entry.
                writer.WriteTag(34);
                writer.WriteMessageStart();
                if (kv.Key != default)
                {
                    writer.WriteTag(8);
                    writer.WriteInt64(kv.Key);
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

            // heroExtraInfo
            if (heroExtraInfo != null)
            {
                writer.WriteTag(42);
                writer.WriteMessageStart();
                if (heroExtraInfo != null)
                {
                    heroExtraInfo.Encode(writer);
                }

                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // Collections are cleared and the other fields reset before reading, so absent fields
            // come out empty, 0 or null.
            rankBmItemDatas.Clear();
            blackMarketTotalPrice = default;
            heroData = null;
            heroEquipDatas.Clear();
            heroExtraInfo = null;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    // case 10 : rankBmItemDatas
                    case 10:
                        var elem_rankBmItemDatas = default(RankBmItemData);
                        // The element is created before the start check; if ReadMessageStart
                        // fails, the empty element is still added to the list.
                        elem_rankBmItemDatas = new RankBmItemData();
                        if (reader.ReadMessageStart())
                        {
                            elem_rankBmItemDatas.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }

                        rankBmItemDatas.Add(elem_rankBmItemDatas);
                        break;
                    // case 16 : blackMarketTotalPrice
                    case 16: blackMarketTotalPrice = reader.ReadInt64(); break;
                    // case 26 : heroData
                    case 26:
                        heroData = new HeroData();
                        if (reader.ReadMessageStart())
                        {
                            heroData.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    // case 34 : heroEquipDatas
                    case 34:
                        if (reader.ReadMessageStart())
                        {
                            // map key entry start.
                            var key_heroEquipDatas = default(long);
                            // These defaults apply to an entry that is missing its key or value:
                            // key 0 and value null, matching what Encode omits.
                            var value_heroEquipDatas = default(HeroEquipData);
                            uint tag2;
                            while ((tag2 = reader.ReadTag()) != 0)
                            {
                                switch (tag2)
                                {
                                    case 8:
                                        key_heroEquipDatas = reader.ReadInt64();
                                        break;
                                    case 18:
                                        // A fresh value is created for each tag 18, so if one
                                        // entry repeats its value field, only the last one is
                                        // kept.
                                        value_heroEquipDatas = new HeroEquipData();
                                        if (reader.ReadMessageStart())
                                        {
                                            value_heroEquipDatas.Decode(reader);
                                            reader.ReadMessageEnd(false);
                                        }

                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // Add throws ArgumentException on a key already present, so duplicate
                            // hero keys in the stream abort Decode. An entry whose
                            // ReadMessageStart fails is not added at all.
                            heroEquipDatas.Add(key_heroEquipDatas, value_heroEquipDatas);

                            reader.ReadMessageEnd(false);
                        }

                        break;
                    // case 42 : heroExtraInfo
                    case 42:
                        // As with heroData, a non-null HeroExtraInfo is assigned whenever tag 42
                        // appears.
                        heroExtraInfo = new HeroExtraInfo();
                        if (reader.ReadMessageStart())
                        {
                            heroExtraInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            rankBmItemDatas.Clear();
            blackMarketTotalPrice = 0;
            heroData = null;
            heroEquipDatas.Clear();
            heroExtraInfo = null;
        }
    }
}

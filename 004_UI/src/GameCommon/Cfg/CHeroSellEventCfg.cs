/*
 * Decodes one sell-event row from protobuf-encoded bytes into read-only properties and prices the
 * event for a shop level. The constructor walks the tagged fields of a CodedInputStream and fills
 * the properties, gathering the two packed int lists in pooled scratch lists before copying them
 * into arrays. GetSellEventCfgPriceNum treats PriceLevel and PriceCost as parallel lists: level
 * thresholds and the cost for each band. Desc builds a text-table key from ID on first read and
 * caches the result.
 */
using System;
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;
using System.Diagnostics.CodeAnalysis;

using System.Runtime.CompilerServices;
#pragma warning disable CS0162
#pragma warning disable CS0414
#pragma warning disable CS0169
#pragma warning disable CS0650

namespace GameCommon.Cfg
{
    public sealed class CHeroSellEventCfg : ICfgProtoBase
    {
        #region FIELDS
        /// <summary>
        /// Cache for Desc. It stays null until Desc is first read, and it is computed again on
        /// later reads whenever the helper returns null.
        /// </summary>
        private string mDesc;
        
        #endregion
        #region PROPERTIES
        /// <summary>事件ID（索引）/// </summary>
        public int ID { get; }
        /// <summary>权重分组索引/// </summary>
        public int Group { get; }
        /// <summary>权重数值/// </summary>
        public int Weight { get; }
        /// <summary>出售道具ID/// </summary>
        public int SellItem { get; }
        /// <summary>出售道具数量/// </summary>
        public int SellNum { get; }
        /// <summary>定价的货币ID/// </summary>
        public int PriceItem { get; }
        /// <summary>货币ID对应的倍率等级/// </summary>
        public IReadOnlyList<int> PriceLevel { get; }
        /// <summary>货币ID对应的倍率数量/// </summary>
        public IReadOnlyList<int> PriceCost { get; }

        /// <summary>
        /// Read from protobuf field 9 (tag 72).
        /// </summary>
        public int PriceNum { get; }
        
        /// <summary>arg1=武将资质值/// </summary>
        public int NeedHero { get; }
        
        /// <summary>arg2=武将资质值/// </summary>
        public int NeedHero2 { get; }
        #endregion
        #region ShortHands
        #endregion
        #region CONSTRUCTOR
        /// <summary>
        /// The loop stops only when ReadTag returns 0, so the reader must be bounded to this row's
        /// fields. Fields absent from the input keep the zero defaults set first.
        /// </summary>
        public CHeroSellEventCfg(CodedInputStream reader)
        {
            ID = 0;
            Group = 0;
            Weight = 0;
            SellItem = 0;
            SellNum = 0;
            PriceItem = 0;
            using (ListPool<int>.Get(out var arr3))
            using (ListPool<int>.Get(out var arr4))
            {
                PriceNum = 0;
                NeedHero = 0;
                NeedHero2 = 0;
                uint tag;

                // ReadTag yields 0 at the end of the input or at the current message limit, which
                // ends the row.
                while ((tag = reader.ReadTag()) != 0)
                {
                    switch (tag)
                    {
                        // Each tag is the field number shifted left by three, with the wire type
                        // in the low bits. So 8 is field 1 as a varint and 48 is field 6.
                        case 8: { ID = reader.ReadInt32();break;}
                        case 16: { Group = reader.ReadInt32();break;}
                        case 24: { Weight = reader.ReadInt32();break;}
                        case 32: { SellItem = reader.ReadInt32();break;}
                        case 40: { SellNum = reader.ReadInt32();break;}
                        case 48: { PriceItem = reader.ReadInt32();break;}
                        // Tag 58 is field 7 with wire type 2, a packed list of varints. Every int
                        // up to the entry's limit is appended, so a repeated occurrence of the
                        // field extends PriceLevel rather than replacing it.
                        case 58:
                        {
                            if (reader.ReadMessageStart())
                            {
                                while (!reader.ReachedLimit)
                                    arr3.Add(reader.ReadInt32());
                                reader.ReadMessageEnd();
                            }
                            break;
                        }
                        // Tag 66 is field 8, packed the same way, and becomes PriceCost.
                        case 66:
                        {
                            if (reader.ReadMessageStart())
                            {
                                while (!reader.ReachedLimit)
                                    arr4.Add(reader.ReadInt32());
                                reader.ReadMessageEnd();
                            }
                            break;
                        }

                        
                        case 72: { PriceNum = reader.ReadInt32();break;}
                        case 80: { NeedHero = reader.ReadInt32();break;}
                        case 88: { NeedHero2 = reader.ReadInt32();break;}
                        // Unknown tags are skipped, so extra fields in the data do not break
                        // decoding.
                        default: reader.SkipLastField();break;
                    }
                }
                // ToArray copies the pooled lists into new arrays while still inside the using
                // blocks, so the properties hold their own arrays.
                PriceLevel = arr3.ToArray();
                PriceCost = arr4.ToArray();
            }
        }
        #endregion
        #region METHODS
        /// <summary>描述/// </summary>
        public string Desc => mDesc ?? (mDesc = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_HeroSellEvent_Desc_{ID}")));
        /// <summary>
        /// 根据商店的等级获取相应货币的价格
        /// </summary>
        /// <param name="lv">商店等级</param>
        /// <returns>对应等级区间的价格</returns>
        public long GetSellEventCfgPriceNum(int lv)
        {
            
            // Without one list, or with lists of different lengths, no cost can be paired with a
            // level, so the result is 0.
            if (PriceCost == null||PriceLevel == null||PriceCost.Count != PriceLevel.Count)
            {
                return 0;
            }
            
            // Since the counts are already equal, this catches both lists being empty. Without it
            // the last-element index below would be -1.
            if (PriceCost.Count == 0|| PriceLevel.Count == 0)
            {
                return 0;
            }
            
            //找出对应的区间
            for (int i = 0; i < PriceLevel.Count - 1; i++)
            {
                // Band i runs from PriceLevel[i] up to but not including PriceLevel[i+1], assuming
                // ascending levels. With PriceLevel [1,10,20] and PriceCost [100,200,300], lv 5
                // gives 100 and lv 15 gives 200.
                if (lv >= PriceLevel[i] && lv < PriceLevel[i+1])
                {
                    return PriceCost[i];
                }
            }

            // Any lv outside every band lands here. With the same data, lv 25 gives 300, and so
            // does lv 0, because a level below PriceLevel[0] also matches no band. A single-entry
            // list always returns its one cost, since the loop never runs.
            return PriceCost[PriceCost.Count - 1];
        }

        #endregion
    }
}

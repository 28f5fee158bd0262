/*
 * Reads the DrawCardsOdds table from a protobuf-encoded asset into a row map keyed by ID, plus a
 * GroupIDs map from an integer key to a CListInt32InnerMessage. Rows are served through static
 * accessors on a lazily created shared instance. The CDrawCardsOdds constructor routes row entries
 * to the CDrawCardsOddsCfg constructor and GroupIDs values to CListInt32InnerMessage, both reading
 * from the same reader, and publishes the two maps once the stream is exhausted. Each row holds
 * five varint integers.
 */
using System.CodeDom.Compiler;
using System.Collections.Generic;
using UnityEngine;
using GameCommon;
using GameCommon.Pool;
using GameCommon.Cfg;
using GARBEZO;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    public sealed class CDrawCardsOdds : ConfigBase<CDrawCardsOdds, CDrawCardsOddsCfg, int>, IConfig<CDrawCardsOddsCfg, int>
    { 
        public const string AssetPath = "Assets/Res/Config/ProtoGen/DrawCardsOdds.bytes";
        public const string FileName = "DrawCardsOdds.bytes";
        private static CDrawCardsOdds sInstance;
        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CDrawCardsOddsCfg> Configs { get; }
        public IReadOnlyDictionary<int, CListInt32InnerMessage> GroupIDs { get; }
        /// <summary>
        /// Tag 8 is the count hint, 18 a row entry and 26 a GroupIDs entry. Anything else is
        /// skipped, so unknown fields do not stop the load.
        /// </summary>
        public CDrawCardsOdds(CodedInputStream reader)
        {
            CfgCount = default(int);
            Dictionary<int, CDrawCardsOddsCfg> tempConfigs = new Dictionary<int, CDrawCardsOddsCfg>();        
            Dictionary<int, CListInt32InnerMessage> tempGroupIDs = new Dictionary<int, CListInt32InnerMessage>();     
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // The capacity hint applies only if it arrives before any row. A count of
                        // 64 read first yields a dictionary of capacity 64, and GroupIDs is never
                        // presized.
                        if (CfgCount > 0 && tempConfigs.Count == 0)
                        {
                            tempConfigs = new Dictionary<int, CDrawCardsOddsCfg>(CfgCount);
                        }
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            // Start at defaults so an entry lacking its key files the row under 0,
                            // and one lacking its row stores null.
                            int key = default(int);
                            CDrawCardsOddsCfg value = default(CDrawCardsOddsCfg);
                            uint maptag;
                            while ((maptag = reader.ReadTag()) != 0)
                            {
                                switch (maptag)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            value = new CDrawCardsOddsCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // A duplicate key makes Add throw, which ends the whole load.
                            tempConfigs.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 26:
                        // GroupIDs entry: the key is in field 1, and the list value in field 2 is
                        // read by CListInt32InnerMessage between ReadMessageStart and
                        // ReadMessageEnd.
                        if (reader.ReadMessageStart())
                        {
                            int key = default(int);
                            CListInt32InnerMessage value = default(CListInt32InnerMessage);
                            uint maptag;
                            while ((maptag = reader.ReadTag()) != 0)
                            {
                                switch (maptag)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            value = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Same null-value and duplicate-key rules as the row map.
                            tempGroupIDs.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            // Both maps are assigned only after the loop has consumed every top-level field.
            Configs = tempConfigs;
            GroupIDs = tempGroupIDs;
        }
        /// <summary>
        /// Loaded from AssetPath on first access and kept until Reload replaces it.
        /// </summary>
        public static CDrawCardsOdds Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        /// <summary>
        /// 静态
        /// </summary>
        public static CDrawCardsOddsCfg I(int typeID)
        {
            // Returns null for an unknown ID. GroupIDs has no static helper here and is read
            // through Instance.
            if (!Instance.Configs.TryGetValue(typeID, out CDrawCardsOddsCfg cfg))
            {
                return null;
            }
            return cfg;
        }
        /// <summary>
        /// Counts rows only, not GroupIDs entries, and loads the table first if needed.
        /// </summary>
        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }
        public static void Reload()
        {
            // Later calls to I, Count and ContainsKey see the new instance, while references taken
            // earlier keep the old one.
            sInstance = CreateInstance(AssetPath);
        }
    }

    ///DrawCardsOdds表源定义:
    ///概率组
    public sealed class CDrawCardsOddsCfg : ICfgProtoBase
    {
        ///主键
        public int ID { get; }
        ///卡池类型
        public int PoolsType { get; }
        ///品级排序：从小到大
        public int Sort { get; }
        ///英雄ID
        public int HeroID { get; }
        ///单次抽取概率
        public int Odds { get; }
        /// <summary>
        /// Fields 1 to 5 are all varints with tags 8, 16, 24, 32 and 40. Each property starts at 0,
        /// so a row without field 5, for instance, reports Odds as 0. Unknown fields are skipped.
        /// </summary>
        public CDrawCardsOddsCfg(CodedInputStream reader)
        {
            ID = default(int);
            PoolsType = default(int);
            Sort = default(int);
            HeroID = default(int);
            Odds = default(int);
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 16:
                        PoolsType = reader.ReadInt32();
                        break;
                    case 24:
                        Sort = reader.ReadInt32();
                        break;
                    case 32:
                        HeroID = reader.ReadInt32();
                        break;
                    case 40:
                        Odds = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
    }
}

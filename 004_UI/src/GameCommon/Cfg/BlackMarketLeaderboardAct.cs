/*
 * Loads the black-market leaderboard activity settings from a protobuf asset. Besides the ID-keyed
 * records parsed by CBlackMarketLeaderboardActCfg, the top-level message carries two int-to-int
 * maps and a flat list of ints, which the constructor fills as their fields appear and then
 * publishes as read-only views. The list is collected in a pooled List<int> and copied into an
 * array before the pooled list is released at the end of the constructor. Static accessors all
 * route through the lazily created Instance, and Reload rebuilds it from the same asset.
 */
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    /// <summary>
    /// 表名     : 黑市排行榜活动设置
    /// 表描述   : Assets/Res/Config/ProtoGen/BlackMarketLeaderboardAct.bytes
    /// </summary>
    public sealed class CBlackMarketLeaderboardAct : ConfigBase<CBlackMarketLeaderboardAct, CBlackMarketLeaderboardActCfg, int>, IConfig<CBlackMarketLeaderboardActCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/BlackMarketLeaderboardAct.bytes";
        public const string FileName = "BlackMarketLeaderboardAct.bytes";
        
        /// <summary>
        /// 记录数量
        /// </summary>
        public int CfgCount { get; }

        public IReadOnlyDictionary<int, CBlackMarketLeaderboardActCfg> Configs { get; }
        
        public IReadOnlyDictionary<int, int> TimeCycleIndexIds { get; }
        
        public IReadOnlyList<int> SortedItemIds { get; }
        
        public IReadOnlyDictionary<int, int> RankIndexTimeCycleIds { get; }
        
        private static CBlackMarketLeaderboardAct sInstance;

        /// <summary>
        /// Dispatches on tag until ReadTag returns 0: 8 is the count, 18 a record entry, 26 and 42
        /// map entries (fields 3 and 5), and 34 the packed int list (field 4). Each tag is field
        /// number * 8 + wire type, for example 42 = 5 * 8 + 2. Other tags are skipped.
        /// </summary>
        public CBlackMarketLeaderboardAct(CodedInputStream reader)
        {
            CfgCount = 0;
            Dictionary<int, CBlackMarketLeaderboardActCfg> configs = new Dictionary<int, CBlackMarketLeaderboardActCfg>();
            Dictionary<int, int> timeCycleIndexIds = new Dictionary<int, int>();
            // The pooled list's handle is disposed when the constructor returns, which is why its
            // contents are copied with ToArray before that point.
            using var pooledSortedItemIds = ListPool<int>.Get(out var SortedItemIds_);
            Dictionary<int, int> rankIndexTimeCycleIds = new Dictionary<int, int>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8: 
                    {
                        CfgCount = reader.ReadInt32();
                        // Presizes only while the map is empty, so a count arriving after some
                        // entries does not discard them.
                        if (CfgCount > 0 && configs.Count == 0)
                        {
                            configs = new Dictionary<int, CBlackMarketLeaderboardActCfg>(CfgCount);
                        }

                        break;
                    }
                    case 18:
                    {
                        if (reader.ReadMessageStart())
                        {
                            int key = 0;
                            CBlackMarketLeaderboardActCfg val = null;
                            // Tag 8 is the entry's key and tag 18 the nested record; the record
                            // constructor reads its own fields and ReadMessageEnd then closes that
                            // nested message.
                            while ((tag = reader.ReadTag()) != 0)
                            {
                                switch (tag)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            val = new CBlackMarketLeaderboardActCfg(reader);
                                            reader.ReadMessageEnd();
                                        }

                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                         
                            // Throws on a duplicate key. A missing key gives 0 and a missing
                            // record stores null.
                            configs.Add(key, val);
                            reader.ReadMessageEnd();
                        }
                    }
                        break;
                    // Entries of this map hold the key as field 1 (tag 8) and the value as field 2
                    // (tag 16); an entry carrying only key 4 adds TimeCycleIndexIds[4] = 0.
                    case 26:
                    {
                        if (reader.ReadMessageStart())
                        {
                            int key = 0;
                            int val = 0;
                            while ((tag = reader.ReadTag()) != 0)
                            {
                                switch (tag)
                                {
                                    case 8: 
                                        key = reader.ReadInt32();
                                        break;
                                    case 16: 
                                        val = reader.ReadInt32();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                         
                            // Dictionary.Add throws if the same key occurs twice.
                            timeCycleIndexIds.Add(key, val);
                            reader.ReadMessageEnd();
                        }
                    }
                        break;
                    // Packed repeated int32: one length-delimited field whose body is consecutive
                    // varints with no tags, so values are read until ReachedLimit reports the end
                    // of that body. A body holding 5, 9, 2 appends 5, 9 and 2 in that order, and a
                    // second occurrence of field 4 appends after them rather than replacing.
                    // Values are kept in stream order; nothing here sorts them.
                    case 34:
                    {
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                var value = reader.ReadInt32();
                                SortedItemIds_.Add(value);
                            }
                            reader.ReadMessageEnd();
                        }

                        break;
                    }
                    // Same key/value layout as the field 3 map, but the entries go into
                    // RankIndexTimeCycleIds.
                    case 42:
                    {
                        if (reader.ReadMessageStart())
                        {
                            int key = 0;
                            int val = 0;
                            while ((tag = reader.ReadTag()) != 0)
                            {
                                switch (tag)
                                {
                                    case 8: 
                                        key = reader.ReadInt32();
                                        break;
                                    case 16: 
                                        val = reader.ReadInt32();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                         
                            // Throws on a repeated key, as for the other maps.
                            rankIndexTimeCycleIds.Add(key, val);
                            reader.ReadMessageEnd();
                        }
                    }
                        break;
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
            // Assigned after the loop because configs may have been replaced by the presized map
            // during parsing.
            Configs = configs;
            TimeCycleIndexIds = timeCycleIndexIds;
            // ToArray copies the values out of the pooled list so SortedItemIds stays valid after
            // the list is returned; if field 4 never appeared, the array is empty.
            SortedItemIds = SortedItemIds_.ToArray();
            RankIndexTimeCycleIds = rankIndexTimeCycleIds;
        }
        

        public static CBlackMarketLeaderboardAct Instance
        {
            get
            {
                // Builds the table from AssetPath through the base class's CreateInstance on first
                // access and reuses sInstance afterwards.
                return sInstance ?? (sInstance = CreateInstance(AssetPath));
            }
        }
        
        /// <summary>
        /// Returns null for an unknown typeID instead of throwing.
        /// </summary>
        public static CBlackMarketLeaderboardActCfg I(int typeID)
        {
            if (Instance.Configs.TryGetValue(typeID, out var cfg))
            {
                return cfg;
            }

            return null;
        }

        public static int Count
        {
            get
            {
                return Instance.Configs.Count;
            }
        }

        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }
        
        /// <summary>
        /// Replaces the cached table; objects obtained before the call still hold the previous
        /// data.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }

    /// <summary>
    ///  #表头
    /// ## 表名     : 黑市排行榜活动设置
    /// ## 表描述   : 
    /// #
    /// </summary>
    public sealed class CBlackMarketLeaderboardActCfg: ICfgProtoBase
    {
        public int ID { get; }

        public int Rank { get; }

        public int RankOpenTime { get; }

        public int RankSuitType { get; }

        public int RankSuitMinCount { get; }

        public int OpenPack { get; }
 
        /// <summary>
        /// Reads six varint fields, tags 8 to 48 in steps of 8 for fields 1 to 6; anything else is
        /// skipped, and absent fields stay 0.
        /// </summary>
        public CBlackMarketLeaderboardActCfg(CodedInputStream reader)
        {
            ID = 0;
            Rank = 0;
            RankOpenTime = 0;
            RankSuitType = 0;
            RankSuitMinCount = 0;
            OpenPack = 0;
            
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8: 
                    {
                        ID = reader.ReadInt32();
                        break;
                    }
                    case 16: 
                    {
                        Rank = reader.ReadInt32();
                        break;
                    }
                    case 24: 
                    {
                        RankOpenTime = reader.ReadInt32();
                        break;
                    }
                    case 32: 
                    {
                        RankSuitType = reader.ReadInt32();
                        break;
                    }
                    case 40: 
                    {
                        RankSuitMinCount = reader.ReadInt32();
                        break;
                    }
                    case 48: 
                    {
                        OpenPack = reader.ReadInt32();
                        break;
                    }

                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }// end while
        }
    }
}

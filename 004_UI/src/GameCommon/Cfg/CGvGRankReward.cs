/*
 * Loads the GvG rank reward table from a protobuf asset. It fills a map of reward rows parsed by
 * CGvGRankRewardCfg and a map from an integer key to a CListInt32InnerMessage, both in the same
 * entry layout: key in tag 8, value message in tag 18. A static instance is created on first
 * access and replaced by Reload. I, Count and ContainsKey all read its Configs map.
 */
using System;
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg {
    public sealed class CGvGRankReward : ConfigBase<CGvGRankReward, CGvGRankRewardCfg, int>, IConfig<CGvGRankRewardCfg, int>
    {
        /// <summary>
        /// Assets/Res/Config/ProtoGen/GvGRankReward.bytes
        /// </summary>
        public const string AssetPath = "Assets/Res/Config/ProtoGen/GvGRankReward.bytes";

        /// <summary>
        /// GvGRankReward.bytes
        /// </summary>
        public const string FileName = "GvGRankReward.bytes";

        /// <summary>
        /// GvGRankRewardCfg Array Count
        /// </summary>
        public int CfgCount				{get;}

        public IReadOnlyDictionary<int, CGvGRankRewardCfg> Configs				{get;}

        /// <summary>
        /// Read from field 3 entries. Keys and lists come straight from the data and are not
        /// derived from the GroupID values of rows in Configs.
        /// </summary>
        public IReadOnlyDictionary<int, CListInt32InnerMessage> GroupInfos				{get;}

        private static CGvGRankReward sInstance;
        /// <summary>
        /// The first access loads the table, and later accesses reuse it until Reload runs.
        /// </summary>
        public static CGvGRankReward Instance => sInstance ??= CreateInstance(AssetPath);

        /// <summary>
        /// 注意，该方法线上禁止使用，因为找不到只会返回null
        /// </summary>
        public static CGvGRankRewardCfg I(int typeID)
        {
            // Returns null for a missing key rather than throwing, so callers must test the
            // result.
            return Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
        }

        /// <summary>
        /// Counts parsed rows, independent of the CfgCount value in the data.
        /// </summary>
        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }
        public static void Reload()
        {
            // Objects obtained from the old instance keep the data they were loaded with.
            sInstance = CreateInstance(AssetPath);
        }
        
        public CGvGRankReward(CodedInputStream reader)
        {
            CfgCount = 0;
            var Configs_dict = new Dictionary<int, CGvGRankRewardCfg>();
            // Starts empty, so a table without field 3 still exposes a non-null GroupInfos.
            var GroupInfos_dict = new Dictionary<int, CListInt32InnerMessage>();

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case (8):
                    {
                        CfgCount = reader.ReadInt32();
                        // CfgCount only pre-sizes the row dictionary, and only while it is empty,
                        // e.g. 30 read first reserves room for 30 rows.
                        if (CfgCount > 0 && Configs_dict.Count == 0)
                        {
                            Configs_dict = new Dictionary<int, CGvGRankRewardCfg>(CfgCount);
                        }
                        break;
                    }
                    case (18):
                    {
                        // Tag 18 is field 2. Each occurrence is one row entry with its key in tag
                        // 8 and the row message in tag 18.
                        if (reader.ReadMessageStart())
                        {
                            int dict_key = 0;
                            CGvGRankRewardCfg dict_value = null;
                            uint dict_tag;
                            while ((dict_tag = reader.ReadTag()) != 0)
                            {
                                switch (dict_tag)
                                {
                                    case (8):
                                    {
                                        dict_key = reader.ReadInt32();
                                        break;
                                    }
                                    case (18):
                                    {
                                        if (reader.ReadMessageStart())
                                        {
                                            dict_value = new CGvGRankRewardCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    }
                                    default:
                                    {
                                        reader.SkipLastField();
                                        break;
                                    }
                                }
                            }
                            // A missing key stores the row under 0 and a missing value stores
                            // null. A repeated key throws and aborts the load.
                            Configs_dict.Add(dict_key, dict_value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }

                    case 26:
                    {
                        // Tag 26 is field 3, one GroupInfos entry whose list value is parsed by
                        // CListInt32InnerMessage from the same reader.
                        if (reader.ReadMessageStart())
                        {
                            int dict_key = 0;
                            CListInt32InnerMessage dict_value = null;
                            uint dict_tag;
                            while ((dict_tag = reader.ReadTag()) != 0)
                            {
                                switch (dict_tag)
                                {
                                    case 8:
                                    {
                                        dict_key = reader.ReadInt32();
                                        break;
                                    }
                                    case 18:
                                    {
                                        if (reader.ReadMessageStart())
                                        {
                                            dict_value = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    }
                                    default:
                                    {
                                        reader.SkipLastField();
                                        break;
                                    }
                                }
                            }
                            // An entry without a value stores null under its key, and a repeated
                            // key throws.
                            GroupInfos_dict.Add(dict_key, dict_value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }

                    default:
                    {
                        // Other outer tags are skipped whole.
                        reader.SkipLastField();
                        break;
                    }
                }
            }
            // The public views are set only after the full stream is read, so a failed parse
            // leaves no partly built instance.
            Configs = Configs_dict;
            GroupInfos = GroupInfos_dict;
        }
    }
}

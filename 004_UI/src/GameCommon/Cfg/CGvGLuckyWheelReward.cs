/*
 * Loads the GvG lucky wheel reward table from a protobuf asset. It fills one map of reward rows
 * and four maps from an integer key to a CListInt32InnerMessage. All five maps use the same entry
 * layout, key in tag 8 and value message in tag 18, and differ only in their outer tag: 18 for
 * rows, then 26, 34, 42 and 50 for the four list maps. A static instance is created on first
 * access and replaced by Reload. I, Count and ContainsKey all read its Configs map.
 */
using System;
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg {
    public sealed class CGvGLuckyWheelReward : ConfigBase<CGvGLuckyWheelReward, CGvGLuckyWheelRewardCfg, int>, IConfig<CGvGLuckyWheelRewardCfg, int>
    {
        /// <summary>
        /// Assets/Res/Config/ProtoGen/GvGLuckyWheelReward.bytes
        /// </summary>
        public const string AssetPath = "Assets/Res/Config/ProtoGen/GvGLuckyWheelReward.bytes";

        /// <summary>
        /// GvGLuckyWheelReward.bytes
        /// </summary>
        public const string FileName = "GvGLuckyWheelReward.bytes";

        /// <summary>
        /// GvGLuckyWheelRewardCfg Array Count
        /// </summary>
        public int CfgCount				{get;}

        /// <summary>
        /// Keyed by the entry key written in the data, with values parsed by
        /// CGvGLuckyWheelRewardCfg.
        /// </summary>
        public IReadOnlyDictionary<int, CGvGLuckyWheelRewardCfg> Configs				{get;}

        /// <summary>
        /// 已经去掉重复的id和权重组
        /// </summary>
        public IReadOnlyDictionary<int, CListInt32InnerMessage> ContentIndexIds				{get;}

        /// <summary>
        /// 已经去掉重复的id和权重组
        /// </summary>
        public IReadOnlyDictionary<int, CListInt32InnerMessage> ContentIndexWeighs				{get;}

        /// <summary>
        /// Filled from field 5 (tag 42). The sibling maps come from tag 26 (ContentIndexIds), tag
        /// 34 (ContentIndexWeighs) and tag 50 (ContentIndexNormalWeighs).
        /// </summary>
        public IReadOnlyDictionary<int, CListInt32InnerMessage> ContentIndexNormalIds				{get;}

        /// <summary>
        /// 已经去掉重复的id和权重组
        /// </summary>
        public IReadOnlyDictionary<int, CListInt32InnerMessage> ContentIndexNormalWeighs				{get;}

        private static CGvGLuckyWheelReward sInstance;
        /// <summary>
        /// Created on first access from AssetPath and reused until Reload runs.
        /// </summary>
        public static CGvGLuckyWheelReward Instance => sInstance ??= CreateInstance(AssetPath);

        /// <summary>
        /// 注意，该方法线上禁止使用，因为找不到只会返回null
        /// </summary>
        public static CGvGLuckyWheelRewardCfg I(int typeID)
        {
            // Returns null for a missing key, so the result must be checked before use.
            return Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
        }

        /// <summary>
        /// Reflects the parsed entries, not the CfgCount value stored in the data.
        /// </summary>
        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }
        public static void Reload()
        {
            // Assigns a newly loaded instance. Objects obtained from the old one stay as they
            // were.
            sInstance = CreateInstance(AssetPath);
        }
        
        /// <summary>
        /// Fields may arrive in any order, because each tag is handled on its own. An outer field
        /// repeated in the data simply adds more entries to the same dictionary.
        /// </summary>
        public CGvGLuckyWheelReward(CodedInputStream reader)
        {
            CfgCount = 0;
            var Configs_dict = new Dictionary<int, CGvGLuckyWheelRewardCfg>();
            // All four list maps start empty, so a field missing from the data gives an empty
            // dictionary, not null.
            var ContentIndexIds_dict = new Dictionary<int, CListInt32InnerMessage>();
            var ContentIndexWeighs_dict = new Dictionary<int, CListInt32InnerMessage>();
            var ContentIndexNormalIds_dict = new Dictionary<int, CListInt32InnerMessage>();
            var ContentIndexNormalWeighs_dict = new Dictionary<int, CListInt32InnerMessage>();

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case (8):
                    {
                        CfgCount = reader.ReadInt32();
                        // The capacity is applied only while the row dictionary is still empty,
                        // e.g. CfgCount 20 read first pre-sizes for 20 rows. A count read after
                        // entries leaves the dictionary as it is.
                        if (CfgCount > 0 && Configs_dict.Count == 0)
                        {
                            Configs_dict = new Dictionary<int, CGvGLuckyWheelRewardCfg>(CfgCount);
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
                            CGvGLuckyWheelRewardCfg dict_value = null;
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
                                            // The row constructor reads from the same reader until
                                            // its own tag loop ends inside this value.
                                            dict_value = new CGvGLuckyWheelRewardCfg(reader);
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
                            // A repeated key makes Dictionary.Add throw, which aborts the whole
                            // table load.
                            Configs_dict.Add(dict_key, dict_value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }

                    case 26:
                    {
                        // Tag 26 is field 3 (3 << 3 | 2), one entry for ContentIndexIds. The key
                        // comes from tag 8 and the list from tag 18, which CListInt32InnerMessage
                        // parses.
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
                                            // Reads the nested list from the same reader. The
                                            // ReadMessageEnd call right after closes the value
                                            // before the entry loop continues.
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
                            // A missing value field stores null under its key, so readers of these
                            // maps may meet null values. A repeated key throws.
                            ContentIndexIds_dict.Add(dict_key, dict_value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }

                    case 34:
                    {
                        // Tag 34 is field 4. It has the same entry layout and feeds
                        // ContentIndexWeighs.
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
                            // Keys here are read independently of ContentIndexIds. Nothing in this
                            // constructor checks that the two maps hold the same keys or lists of
                            // equal length.
                            ContentIndexWeighs_dict.Add(dict_key, dict_value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }

                    case 42:
                    {
                        // Tag 42 is field 5. It has the same entry layout and feeds
                        // ContentIndexNormalIds.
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
                            // As in the other list maps, a missing key is stored under 0.
                            ContentIndexNormalIds_dict.Add(dict_key, dict_value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }

                    case 50:
                    {
                        // Tag 50 is field 6. It has the same entry layout and feeds
                        // ContentIndexNormalWeighs.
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
                            ContentIndexNormalWeighs_dict.Add(dict_key, dict_value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }

                    default:
                    {
                        // Any other outer tag is skipped whole.
                        reader.SkipLastField();
                        break;
                    }
                }
            }
            // The local dictionaries become the public read-only views only after the whole stream
            // is read. If parsing throws midway, the constructor fails and no partly filled
            // instance exists.
            Configs = Configs_dict;
            ContentIndexIds = ContentIndexIds_dict;
            ContentIndexWeighs = ContentIndexWeighs_dict;
            ContentIndexNormalIds = ContentIndexNormalIds_dict;
            ContentIndexNormalWeighs = ContentIndexNormalWeighs_dict;
        }
    }
}

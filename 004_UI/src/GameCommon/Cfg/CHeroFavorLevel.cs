/*
 * Decodes the protobuf-encoded hero favor level table into read-only lookups and exposes it
 * through a lazily created static singleton. The outer constructor reads a row count used to
 * pre-size the rows map, repeated entries pairing an int ID with a CHeroFavorLevelCfg row, and
 * repeated entries pairing an int key with a CGroupInfos object. Each row comes from
 * CHeroFavorLevelCfg's constructor, which fills eight int fields and two int-to-int affix maps
 * from the same stream. The static helpers I, Count and ContainsKey all pass through Instance,
 * which calls the inherited CreateInstance with AssetPath the first time it is used. Reload swaps
 * in a newly created instance.
 */
using System;
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    /// <summary>
    /// 配置集合封装类
    /// </summary>
    public sealed class CHeroFavorLevel : ConfigBase<CHeroFavorLevel, CHeroFavorLevelCfg, Int32>, IConfig<CHeroFavorLevelCfg, Int32>
    {
        /// <summary>
        /// 配置的相对路径
        /// </summary>
        public const string AssetPath = "Assets/Res/Config/ProtoGen/HeroFavorLevel.bytes";

        /// <summary>
        /// 文件名称
        /// </summary>
        public const string FileName = "HeroFavorLevel.bytes";

        /// <summary>
        /// 单例引用
        /// </summary>
        private static CHeroFavorLevel sInstance;

        /// <summary>
        /// 总个数
        /// </summary>
        public Int32 CfgCount { get; }

        /// <summary>
        /// 配置集合
        /// </summary>
        public IReadOnlyDictionary<Int32, CHeroFavorLevelCfg> Configs { get; }

        /// <summary>
        /// 属性集合
        /// </summary>
        public IReadOnlyDictionary<Int32, CGroupInfos> GroupInfos { get; }

        /// <summary>
        /// 构造函数（内部由pb配置表生成工具使用）
        /// </summary>
        public CHeroFavorLevel(CodedInputStream reader)
        {
            // CfgCount stays 0 if the stream has no field 1.
            CfgCount = 0;
            // The rows map starts unsized and is replaced with a pre-sized one only if the count
            // tag is read before any row has been added.
            Dictionary<Int32, CHeroFavorLevelCfg> _Configs = new Dictionary<Int32, CHeroFavorLevelCfg>();
            // GroupInfos is never pre-sized; it grows as field-3 entries arrive and stays empty if
            // there are none.
            var _GroupInfos = new Dictionary<Int32, CGroupInfos>();
            uint number;
            // Tag values follow the protobuf key layout, field number times eight plus wire type:
            // 8 is field 1 varint, 18 is field 2 length-delimited, and 26 is field 3
            // length-delimited. A tag of 0 ends the loop.
            while ((number = reader.ReadTag()) != 0)
            {
                switch (number)
                {
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // For example, a count of 50 read before any row pre-sizes the map for 50.
                        // A count read after rows, or a count of 0 or below, changes only
                        // CfgCount.
                        if (CfgCount > 0 && _Configs.Count == 0)
                        {
                            _Configs = new Dictionary<Int32, CHeroFavorLevelCfg>(CfgCount);
                        }
                        break;
                    case 18:
                        // The start and end calls bracket one map entry, and the inner loop relies
                        // on ReadTag returning 0 at that entry's boundary.
                        if (reader.ReadMessageStart())
                        {
                            // An entry with no key tag is stored under 0; one with no nested row
                            // is stored with a null value.
                            Int32 key = 0;
                            CHeroFavorLevelCfg value = null;
                            uint number2;
                            while ((number2 = reader.ReadTag()) != 0)
                            {
                                switch (number2)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            // The row constructor reads its fields from the shared
                                            // reader and stops at its own message boundary; the
                                            // following end call closes that scope.
                                            value = new CHeroFavorLevelCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Add throws ArgumentException if an ID repeats, so duplicate rows
                            // prevent the table from loading.
                            _Configs.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 26:
                        {
                            // A field-3 entry is laid out like a row entry: an int key in field 1
                            // and a nested CGroupInfos message in field 2.
                            if (reader.ReadMessageStart())
                            {
                                Int32 __key = 0;
                                // The value stays null when the entry carries no field 2.
                                CGroupInfos __value = null;
                                uint number2;
                                while ((number2 = reader.ReadTag()) != 0)
                                {
                                    switch (number2)
                                    {
                                        case 8:
                                            __key = reader.ReadInt32();
                                            break;
                                        case 18:
                                            if (reader.ReadMessageStart())
                                            {
                                                // The CGroupInfos constructor consumes the nested
                                                // bytes from the same reader, and the end call
                                                // afterwards closes that nested scope.
                                                __value = new CGroupInfos(reader);
                                                reader.ReadMessageEnd(false);
                                            }
                                            break;
                                        default:
                                            reader.SkipLastField();
                                            break;
                                    }
                                }
                                // Adding a repeated group key throws, just as a repeated row ID
                                // does.
                                _GroupInfos.Add(__key, __value);
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                    default:
                        // Any other tag is skipped, so additional fields in the data do not stop
                        // decoding.
                        reader.SkipLastField();
                        break;
                }
            }
            // Both maps are published only after the whole stream has been consumed.
            Configs = _Configs;
            GroupInfos = _GroupInfos;
        }

        /// <summary>
        /// 全局单例
        /// </summary>
        public static CHeroFavorLevel Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// 根据ID获取配置
        /// </summary>
        public static CHeroFavorLevelCfg I(Int32 typeID)
        {
            // Returns null for an unknown ID instead of throwing. The first call loads the table
            // through Instance.
            return Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
        }

        /// <summary>
        /// 全表配置数
        /// </summary>
        public static int Count => Instance.Configs.Count;

        /// <summary>
        /// 是否存在某个配置
        /// </summary>
        public static bool ContainsKey(Int32 typeID)
        {
            // This also loads the table on first use. It checks only the rows map, not GroupInfos.
            return Instance.Configs.ContainsKey(typeID);
        }

        /// <summary>
        /// 用于编辑器重新加载配置
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }


    /// <summary>
    /// 单个配置数据
    /// </summary>
    public sealed class CHeroFavorLevelCfg : ICfgProtoBase
    {
        /// <summary>
        /// ID
        /// </summary>
        public Int32 ID { get; }

        /// <summary>
        /// 数据集ID
        /// </summary>
        public Int32 DataGroup { get; }

        /// <summary>
        /// 等级
        /// </summary>
        public Int32 Level { get; }

        /// <summary>
        /// 升到下一级经验
        /// </summary>
        public Int32 Exp { get; }

        /// <summary>
        /// 战斗力
        /// </summary>
        public Int32 Power { get; }

        /// <summary>
        /// 等级奖励
        /// </summary>
        public Int32 Reward { get; }

        /// <summary>
        /// 展示属性的ID
        /// </summary>
        public Int32 PropID { get; }

        /// <summary>
        /// 展示属性的加权值
        /// </summary>
        public Int32 PropVal { get; }

        /// <summary>
        /// 词条集合
        /// </summary>
        public IReadOnlyDictionary<Int32, Int32> AffixInfos { get; }

        /// <summary>
        /// 词条集合-总和值
        /// </summary>
        public IReadOnlyDictionary<Int32, Int32> TotalAffixInfos { get; }


        /// <summary>
        /// 单个配置构造（内部由pb配置表生成工具使用）
        /// </summary>
        public CHeroFavorLevelCfg(CodedInputStream reader)
        {
            // Every scalar defaults to 0 when its tag is absent, and both affix maps start empty.
            ID = 0;
            DataGroup = 0;
            Level = 0;
            Exp = 0;
            Power = 0;
            Reward = 0;
            PropID = 0;
            PropVal = 0;
            var _AffixInfos = new Dictionary<Int32, Int32>();
            var _TotalAffixInfos = new Dictionary<Int32, Int32>();
            uint number;
            // Fields 1 to 8 are varints (tags 8 through 64 in steps of 8). Fields 9 and 10 (tags
            // 74 and 82) are repeated length-delimited map entries, each with an int key in field
            // 1 and an int value in field 2.
            while ((number = reader.ReadTag()) != 0)
            {
                switch (number)
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 16:
                        DataGroup = reader.ReadInt32();
                        break;
                    case 24:
                        Level = reader.ReadInt32();
                        break;
                    case 32:
                        Exp = reader.ReadInt32();
                        break;
                    case 40:
                        Power = reader.ReadInt32();
                        break;
                    case 48:
                        Reward = reader.ReadInt32();
                        break;
                    case 56:
                        PropID = reader.ReadInt32();
                        break;
                    case 64:
                        PropVal = reader.ReadInt32();
                        break;
                    case 74:
                        {
                            // A missing key or value inside the entry is stored as 0.
                            if (reader.ReadMessageStart())
                            {
                                Int32 __key = 0;
                                Int32 __value = 0;
                                uint number2;
                                while ((number2 = reader.ReadTag()) != 0)
                                {
                                    switch (number2)
                                    {
                                        case 8:
                                            __key = reader.ReadInt32();
                                            break;
                                        case 16:
                                            __value = reader.ReadInt32();
                                            break;
                                        default:
                                            reader.SkipLastField();
                                            break;
                                    }
                                }
                                // A repeated affix key makes Add throw and abort the table load.
                                _AffixInfos.Add(__key, __value);
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                    case 82:
                        {
                            // TotalAffixInfos is decoded exactly like AffixInfos but from field
                            // 10. No value in either map is derived from the other.
                            if (reader.ReadMessageStart())
                            {
                                Int32 __key = 0;
                                Int32 __value = 0;
                                uint number2;
                                while ((number2 = reader.ReadTag()) != 0)
                                {
                                    switch (number2)
                                    {
                                        case 8:
                                            __key = reader.ReadInt32();
                                            break;
                                        case 16:
                                            __value = reader.ReadInt32();
                                            break;
                                        default:
                                            reader.SkipLastField();
                                            break;
                                    }
                                }
                                _TotalAffixInfos.Add(__key, __value);
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            // Both affix maps become visible only once the row's message has been fully read.
            AffixInfos = _AffixInfos;
            TotalAffixInfos = _TotalAffixInfos;
        }
    }
}

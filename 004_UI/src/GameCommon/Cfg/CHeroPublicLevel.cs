/*
 * Decodes the protobuf-encoded hero public level table into a read-only ID-to-row map plus a
 * MaxLevel header value, served through a lazily created static singleton. The outer constructor
 * reads a row count used to pre-size the map, repeated entries pairing an int ID with a nested
 * CHeroPublicLevelCfg, and field 3 as MaxLevel. Each row holds four ints and an int-to-int affix
 * map read from field 5. The static helpers go through Instance, which calls the inherited
 * CreateInstance with AssetPath on first use, and Reload swaps in a new instance.
 */
using System;
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    /// <summary>
    /// 配置集合封装类
    /// </summary>
    public sealed class CHeroPublicLevel : ConfigBase<CHeroPublicLevel, CHeroPublicLevelCfg, Int32>, IConfig<CHeroPublicLevelCfg, Int32>
    {
        /// <summary>
        /// 配置的相对路径
        /// </summary>
        public const string AssetPath = "Assets/Res/Config/ProtoGen/HeroPublicLevel.bytes";

        /// <summary>
        /// 文件名称
        /// </summary>
        public const string FileName = "HeroPublicLevel.bytes";

        /// <summary>
        /// 单例引用
        /// </summary>
        private static CHeroPublicLevel sInstance;

        /// <summary>
        /// 总个数
        /// </summary>
        public Int32 CfgCount { get; }

        /// <summary>
        /// 配置集合
        /// </summary>
        public IReadOnlyDictionary<Int32, CHeroPublicLevelCfg> Configs { get; }

        /// <summary>
        /// 最大等级
        /// </summary>
        public Int32 MaxLevel { get; }

        /// <summary>
        /// 构造函数（内部由pb配置表生成工具使用）
        /// </summary>
        public CHeroPublicLevel(CodedInputStream reader)
        {
            // The count stays 0 if field 1 is missing.
            CfgCount = 0;
            Dictionary<Int32, CHeroPublicLevelCfg> _Configs = new Dictionary<Int32, CHeroPublicLevelCfg>();
            // MaxLevel is taken only from header field 3. It is not computed from the loaded rows
            // and stays 0 without that field.
            MaxLevel = 0;
            uint number;
            // Tag 8 is field 1 varint, 18 is field 2 length-delimited and 24 is field 3 varint.
            // Reading ends when ReadTag returns 0.
            while ((number = reader.ReadTag()) != 0)
            {
                switch (number)
                {
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // For example, a count of 60 read before any row pre-sizes the map for 60.
                        // A count read after rows, or one of 0 or below, is only recorded in
                        // CfgCount.
                        if (CfgCount > 0 && _Configs.Count == 0)
                        {
                            _Configs = new Dictionary<Int32, CHeroPublicLevelCfg>(CfgCount);
                        }
                        break;
                    case 18:
                        // The start and end calls bracket one ID-and-row entry. The inner loop
                        // stops when ReadTag returns 0 at the entry boundary.
                        if (reader.ReadMessageStart())
                        {
                            Int32 key = 0;
                            // Absent tags leave the key at 0 and the value null, and both are
                            // stored in that state.
                            CHeroPublicLevelCfg value = null;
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
                                            value = new CHeroPublicLevelCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // A duplicate ID makes Add throw, which aborts loading the whole
                            // table.
                            _Configs.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 24:
                        MaxLevel = reader.ReadInt32();
                        break;
                    default:
                        // Unknown fields are skipped rather than rejected.
                        reader.SkipLastField();
                        break;
                }
            }
            // The map is published only after the stream is exhausted.
            Configs = _Configs;
        }

        /// <summary>
        /// 全局单例
        /// </summary>
        public static CHeroPublicLevel Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// 根据ID获取配置
        /// </summary>
        public static CHeroPublicLevelCfg I(Int32 typeID)
        {
            // Returns null for an unknown level ID. The first call loads the table.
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
            // This loads the table on first use. Count, by contrast, reports the entries actually
            // stored, not the CfgCount header.
            return Instance.Configs.ContainsKey(typeID);
        }

        /// <summary>
        /// 用于编辑器重新加载配置
        /// </summary>
        public static void Reload()
        {
            // Replaces the cached table; references taken earlier keep the old one.
            sInstance = CreateInstance(AssetPath);
        }
    }


    /// <summary>
    /// 单个配置数据
    /// </summary>
    public sealed class CHeroPublicLevelCfg : ICfgProtoBase
    {
        /// <summary>
        /// 等级ID
        /// </summary>
        public Int32 ID { get; }

        /// <summary>
        /// 升级需要经验值
        /// </summary>
        public Int32 NeedExp { get; }

        /// <summary>
        /// 带兵数
        /// </summary>
        public Int32 TroopCapacity { get; }

        /// <summary>
        /// 战力
        /// </summary>
        public Int32 Power { get; }

        /// <summary>
        /// 词条集合
        /// </summary>
        public IReadOnlyDictionary<Int32, Int32> AffixInfos { get; }


        /// <summary>
        /// 单个配置构造（内部由pb配置表生成工具使用）
        /// </summary>
        public CHeroPublicLevelCfg(CodedInputStream reader)
        {
            // The scalars default to 0 and the affix map starts empty when their tags are absent.
            ID = 0;
            NeedExp = 0;
            TroopCapacity = 0;
            Power = 0;
            var _AffixInfos = new Dictionary<Int32, Int32>();
            uint number;
            // Tags 8, 16, 24 and 32 are fields 1 to 4 as varints. Tag 42 is field 5, a repeated
            // length-delimited map entry.
            while ((number = reader.ReadTag()) != 0)
            {
                switch (number)
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 16:
                        NeedExp = reader.ReadInt32();
                        break;
                    case 24:
                        TroopCapacity = reader.ReadInt32();
                        break;
                    case 32:
                        Power = reader.ReadInt32();
                        break;
                    case 42:
                        {
                            // Each entry holds an int key in field 1 and an int value in field 2.
                            // Either one defaults to 0 when absent.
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
                                // A repeated affix key makes Add throw and stops the table from
                                // loading.
                                _AffixInfos.Add(__key, __value);
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            // The affix map is exposed read-only only once the row message has been fully
            // consumed.
            AffixInfos = _AffixInfos;
        }
    }
}

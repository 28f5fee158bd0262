/*
 * Decodes a protobuf-encoded table of hero favor rows into read-only lookups and serves it as a
 * lazily created static singleton. The outer constructor walks top-level tags: a row count used to
 * pre-size the map, repeated map entries that each pair an int ID with a nested row, and optional
 * MinID and MaxID header values. Each nested row is decoded by CHeroFavorAllCfg's constructor
 * reading from the same stream, which fills six int fields and two int-to-int affix maps. The
 * static helpers I, Count and ContainsKey all go through Instance, which calls the inherited
 * CreateInstance with AssetPath on first use. Reload replaces that cached instance.
 */
using System;
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    /// <summary>
    /// 配置集合封装类
    /// </summary>
    public sealed class CHeroFavorAll : ConfigBase<CHeroFavorAll, CHeroFavorAllCfg, Int32>, IConfig<CHeroFavorAllCfg, Int32>
    {
        /// <summary>
        /// 配置的相对路径
        /// </summary>
        public const string AssetPath = "Assets/Res/Config/ProtoGen/HeroFavorAll.bytes";

        /// <summary>
        /// 文件名称
        /// </summary>
        public const string FileName = "HeroFavorAll.bytes";

        /// <summary>
        /// 单例引用
        /// </summary>
        private static CHeroFavorAll sInstance;

        /// <summary>
        /// 总个数
        /// </summary>
        public Int32 CfgCount { get; }

        /// <summary>
        /// 配置集合
        /// </summary>
        public IReadOnlyDictionary<Int32, CHeroFavorAllCfg> Configs { get; }

        /// <summary>
        /// 最小ID
        /// </summary>
        public Int32 MinID { get; }

        /// <summary>
        /// 最大ID
        /// </summary>
        public Int32 MaxID { get; }

        /// <summary>
        /// 构造函数（内部由pb配置表生成工具使用）
        /// </summary>
        public CHeroFavorAll(CodedInputStream reader)
        {
            // Header values start at 0 and keep that value when their tag is absent from the
            // stream.
            CfgCount = 0;
            // The map starts empty and unsized; it is swapped for a pre-sized one only if the
            // count tag arrives before any entry has been added.
            Dictionary<Int32, CHeroFavorAllCfg> _Configs = new Dictionary<Int32, CHeroFavorAllCfg>();
            // MinID and MaxID come only from header fields 3 and 4 of the stream; nothing here
            // derives them from the keys actually loaded, so they stay 0 if those fields are
            // missing.
            MinID = 0;
            MaxID = 0;
            uint number;
            // Tags are protobuf keys: field number shifted left by three plus wire type, so 8 is
            // field 1 varint, 18 is field 2 length-delimited, and 24 and 32 are fields 3 and 4
            // varint. A tag of 0 ends the loop.
            while ((number = reader.ReadTag()) != 0)
            {
                switch (number)
                {
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // Reallocating only while the map is empty keeps rows already read. For
                        // example, a count of 120 read first yields a map pre-sized for 120, while
                        // a count that follows rows, or one of 0 or below, leaves the current map
                        // as it is.
                        if (CfgCount > 0 && _Configs.Count == 0)
                        {
                            _Configs = new Dictionary<Int32, CHeroFavorAllCfg>(CfgCount);
                        }
                        break;
                    case 18:
                        // Each field-2 occurrence is one map entry. ReadMessageStart and the
                        // matching ReadMessageEnd bracket it, and the inner loop depends on
                        // ReadTag returning 0 when that entry ends.
                        if (reader.ReadMessageStart())
                        {
                            // With these defaults, an entry that lacks a key tag is stored under
                            // 0, and one that lacks a row is stored with a null value.
                            Int32 key = 0;
                            CHeroFavorAllCfg value = null;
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
                                            // The row constructor consumes tags until its own
                                            // nested message ends; the end call then closes that
                                            // scope before the entry loop reads its next tag.
                                            value = new CHeroFavorAllCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Dictionary.Add throws ArgumentException on a repeated key, so two
                            // entries with the same ID stop the whole table from loading.
                            _Configs.Add(key, value);
                            // The entry scope is closed only after the pair is stored, which
                            // leaves the reader at the next outer tag.
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 24:
                        MinID = reader.ReadInt32();
                        break;
                    case 32:
                        MaxID = reader.ReadInt32();
                        break;
                    default:
                        // Unrecognised top-level fields are skipped rather than rejected, so data
                        // carrying extra fields still decodes.
                        reader.SkipLastField();
                        break;
                }
            }
            // The map is exposed through the read-only interface only once every tag has been
            // consumed.
            Configs = _Configs;
        }

        /// <summary>
        /// 全局单例
        /// </summary>
        public static CHeroFavorAll Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// 根据ID获取配置
        /// </summary>
        public static CHeroFavorAllCfg I(Int32 typeID)
        {
            // Returns null rather than throwing for an unknown ID, so callers must check the
            // result. The first call triggers loading through Instance.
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
            // Like Count and I, this loads the table on first use. Count reports entries actually
            // stored, which can differ from the CfgCount header.
            return Instance.Configs.ContainsKey(typeID);
        }

        /// <summary>
        /// 用于编辑器重新加载配置
        /// </summary>
        public static void Reload()
        {
            // Replaces the cached singleton without condition. Rows or instances obtained earlier
            // keep referring to the previous data.
            sInstance = CreateInstance(AssetPath);
        }
    }


    /// <summary>
    /// 单个配置数据
    /// </summary>
    public sealed class CHeroFavorAllCfg : ICfgProtoBase
    {
        /// <summary>
        /// ID
        /// </summary>
        public Int32 ID { get; }

        /// <summary>
        /// 好感数
        /// </summary>
        public Int32 FavorNum { get; }

        /// <summary>
        /// 世界树之心等级
        /// </summary>
        public Int32 AllFavorLevel { get; }

        /// <summary>
        /// 英雄战力
        /// </summary>
        public Int32 Power { get; }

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
        public CHeroFavorAllCfg(CodedInputStream reader)
        {
            // Scalars default to 0 when their tag is absent, and both affix maps start empty, so a
            // row is fully built even from a sparse message.
            ID = 0;
            FavorNum = 0;
            AllFavorLevel = 0;
            Power = 0;
            PropID = 0;
            PropVal = 0;
            var _AffixInfos = new Dictionary<Int32, Int32>();
            var _TotalAffixInfos = new Dictionary<Int32, Int32>();
            uint number;
            // Fields 1 to 6 are varints (tags 8, 16, 24, 32, 40, 48). Fields 7 and 8 (tags 58 and
            // 66) are repeated length-delimited map entries, each holding an int key in field 1
            // and an int value in field 2.
            while ((number = reader.ReadTag()) != 0)
            {
                switch (number)
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 16:
                        FavorNum = reader.ReadInt32();
                        break;
                    case 24:
                        AllFavorLevel = reader.ReadInt32();
                        break;
                    case 32:
                        Power = reader.ReadInt32();
                        break;
                    case 40:
                        PropID = reader.ReadInt32();
                        break;
                    case 48:
                        PropVal = reader.ReadInt32();
                        break;
                    case 58:
                        {
                            if (reader.ReadMessageStart())
                            {
                                Int32 __key = 0;
                                // A missing key or value inside an entry is stored as 0.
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
                                // A key repeated within the same map makes Add throw, which aborts
                                // decoding of the whole table.
                                _AffixInfos.Add(__key, __value);
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                    case 66:
                        {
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
                                // TotalAffixInfos is filled the same way but from field 8. Neither
                                // map is computed from the other.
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
            // Both maps are published only after the row's message has been fully read.
            AffixInfos = _AffixInfos;
            TotalAffixInfos = _TotalAffixInfos;
        }
    }
}

/*
 * Decodes the protobuf-encoded hero level table into read-only lookups behind a lazily created
 * static singleton. The outer constructor reads a row count used to pre-size the rows map,
 * repeated entries pairing an int ID with a CHeroLevelCfg row, repeated entries pairing an int key
 * with a CDictInt32Int32InnerMessage, and repeated int-to-int entries for GroupMaxLevels. Each row
 * holds five ints: ID, DataGroup, Level, Exp and Gold. The static helpers I, Count and ContainsKey
 * go through Instance, which calls the inherited CreateInstance with AssetPath on first use.
 * Reload replaces the cached instance.
 */
using System;
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    /// <summary>
    /// 配置集合封装类
    /// </summary>
    public sealed class CHeroLevel : ConfigBase<CHeroLevel, CHeroLevelCfg, Int32>, IConfig<CHeroLevelCfg, Int32>
    {
        /// <summary>
        /// 配置的相对路径
        /// </summary>
        public const string AssetPath = "Assets/Res/Config/ProtoGen/HeroLevel.bytes";

        /// <summary>
        /// 文件名称
        /// </summary>
        public const string FileName = "HeroLevel.bytes";

        /// <summary>
        /// 单例引用
        /// </summary>
        private static CHeroLevel sInstance;

        /// <summary>
        /// 总个数
        /// </summary>
        public Int32 CfgCount { get; }

        /// <summary>
        /// 配置集合
        /// </summary>
        public IReadOnlyDictionary<Int32, CHeroLevelCfg> Configs { get; }

        /// <summary>
        /// 属性组内id集合
        /// </summary>
        public IReadOnlyDictionary<Int32, CDictInt32Int32InnerMessage> GroupIDs { get; }

        /// <summary>
        /// 属性组内最大等级集合
        /// </summary>
        public IReadOnlyDictionary<Int32, Int32> GroupMaxLevels { get; }

        /// <summary>
        /// 构造函数（内部由pb配置表生成工具使用）
        /// </summary>
        public CHeroLevel(CodedInputStream reader)
        {
            // The header count stays 0 if field 1 is absent.
            CfgCount = 0;
            // Only the rows map can be pre-sized; the two group maps always start unsized and grow
            // as their entries arrive.
            Dictionary<Int32, CHeroLevelCfg> _Configs = new Dictionary<Int32, CHeroLevelCfg>();
            var _GroupIDs = new Dictionary<Int32, CDictInt32Int32InnerMessage>();
            var _GroupMaxLevels = new Dictionary<Int32, Int32>();
            uint number;
            // Tags follow the protobuf layout: 8 is field 1 varint, while 18, 26 and 34 are fields
            // 2, 3 and 4, all length-delimited. A tag of 0 ends the loop.
            while ((number = reader.ReadTag()) != 0)
            {
                switch (number)
                {
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // For example, a count of 200 read before any row pre-sizes the map for
                        // 200. A later count, or one of 0 or below, leaves the map alone.
                        if (CfgCount > 0 && _Configs.Count == 0)
                        {
                            _Configs = new Dictionary<Int32, CHeroLevelCfg>(CfgCount);
                        }
                        break;
                    case 18:
                        // Each field-2 occurrence is one entry, bracketed by the start and end
                        // calls. The inner loop depends on ReadTag returning 0 at the entry's end.
                        if (reader.ReadMessageStart())
                        {
                            Int32 key = 0;
                            // Missing key or row tags leave the key at 0 and the value null.
                            CHeroLevelCfg value = null;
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
                                            // The row constructor reads from the same stream until
                                            // its nested message ends.
                                            value = new CHeroLevelCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // A repeated ID makes Add throw, aborting the table load.
                            _Configs.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 26:
                        {
                            // A field-3 entry has an int key in field 1 and a nested message in
                            // field 2, parsed like a row entry.
                            if (reader.ReadMessageStart())
                            {
                                Int32 __key = 0;
                                // The value stays null if the entry has no field 2.
                                CDictInt32Int32InnerMessage __value = null;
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
                                                // The nested constructor consumes that message's
                                                // bytes from the shared reader, and the end call
                                                // then closes its scope.
                                                __value = new CDictInt32Int32InnerMessage(reader);
                                                reader.ReadMessageEnd(false);
                                            }
                                            break;
                                        default:
                                            reader.SkipLastField();
                                            break;
                                    }
                                }
                                // A repeated group key throws from Add.
                                _GroupIDs.Add(__key, __value);
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                    case 34:
                        {
                            // A field-4 entry carries a plain int key and int value, in fields 1
                            // and 2, with no nested message.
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
                                // A missing key or value is stored as 0, and a repeated key
                                // throws.
                                _GroupMaxLevels.Add(__key, __value);
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                    default:
                        // Unrecognised tags are skipped so that extra fields do not break
                        // decoding.
                        reader.SkipLastField();
                        break;
                }
            }
            // All three maps are published only after the stream has been fully read.
            Configs = _Configs;
            GroupIDs = _GroupIDs;
            GroupMaxLevels = _GroupMaxLevels;
        }

        /// <summary>
        /// 全局单例
        /// </summary>
        public static CHeroLevel Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// 根据ID获取配置
        /// </summary>
        public static CHeroLevelCfg I(Int32 typeID)
        {
            // Returns null for an unknown ID. The first call triggers loading.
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
            // Loads the table on first use. Only the rows map is consulted, not the group maps.
            return Instance.Configs.ContainsKey(typeID);
        }

        /// <summary>
        /// 用于编辑器重新加载配置
        /// </summary>
        public static void Reload()
        {
            // Replaces the singleton. Earlier references keep seeing the old data.
            sInstance = CreateInstance(AssetPath);
        }
    }


    /// <summary>
    /// 单个配置数据
    /// </summary>
    public sealed class CHeroLevelCfg : ICfgProtoBase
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
        /// 升级金币需求
        /// </summary>
        public Int32 Gold { get; }


        /// <summary>
        /// 单个配置构造（内部由pb配置表生成工具使用）
        /// </summary>
        public CHeroLevelCfg(CodedInputStream reader)
        {
            // All five fields default to 0 when their tag is missing.
            ID = 0;
            DataGroup = 0;
            Level = 0;
            Exp = 0;
            Gold = 0;
            uint number;
            // Tags 8 through 40 are fields 1 to 5, all varints. Anything else is skipped.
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
                        Gold = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
    }
}

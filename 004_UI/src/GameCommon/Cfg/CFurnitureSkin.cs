/*
 * Decodes the furniture skin table from a protobuf byte stream into a read-only dictionary of skin
 * rows keyed by int ID. The outer constructor handles a row count (field 1), used to presize the
 * dictionary, and one map entry per row (field 2) whose nested CFurnitureSkinCfg parses itself
 * from the same reader. Each row gathers prices, display keys, flags, two packed int lists and an
 * int-to-int affix map. Its name and source text are resolved lazily from keys built from its ID.
 * The static helpers answer lookups from one lazily built instance, and Reload rebuilds it from
 * AssetPath.
 */
using GameCommon;
using GameCommon.Pool;
using System;
using System.Buffers;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using GARBEZO;
using GARBEZO.Google.Protobuf;
namespace GameCommon.Cfg
{
    /// <summary>
    /// 装修 - 皮肤
    /// </summary>
    public sealed class CFurnitureSkin : ConfigBase<CFurnitureSkin, CFurnitureSkinCfg, int>, IConfig<CFurnitureSkinCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/FurnitureSkin.bytes";

        public const string FileName = "FurnitureSkin.bytes";

        /// <summary>
        /// 配置条数
        /// </summary>
        public int CfgCount { get; }

        public IReadOnlyDictionary<int, CFurnitureSkinCfg> Configs { get; }

        public CFurnitureSkin(CodedInputStream reader)
        {
            CfgCount = 0;
            // Default-capacity dictionary, swapped for a presized one only if the count precedes
            // all entries.
            var configs = new Dictionary<int, CFurnitureSkinCfg>();
            while (true)
            {
                var tag = reader.ReadTag();
                if (tag == 0)
                    break;
                switch (tag)
                {
                    case 8:
                    {
                        CfgCount = reader.ReadInt32();
                        if (CfgCount > 0 && configs.Count == 0)
                        {
                            configs = new Dictionary<int, CFurnitureSkinCfg>(CfgCount);
                        }
                        break;
                    }
                    case 18:
                    {
                        if (reader.ReadMessageStart())
                        {
                            int __idValue = 0;
                            CFurnitureSkinCfg __cfgValue = null;
                            while (true)
                            {
                                uint key = reader.ReadTag();
                                if (key == 0)
                                    break;
                                switch (key)
                                {
                                    case 8:
                                    {
                                        __idValue = reader.ReadInt32();
                                        break;
                                    }
                                    case 18:
                                    {
                                        if (reader.ReadMessageStart())
                                        {
                                            __cfgValue = new CFurnitureSkinCfg(reader);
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
                            // Dictionary.Add throws if two entries share an ID.
                            configs.Add(__idValue, __cfgValue);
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
            Configs = configs;
        }
        #region Helper

        private static CFurnitureSkin sInstance;

        /// <summary>
        /// Built on first access and cached until Reload.
        /// </summary>
        public static CFurnitureSkin Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// A null result means there is no row for typeID.
        /// </summary>
        public static CFurnitureSkinCfg I(int typeID)
        {
            return Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
        }

        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

        /// <summary>
        /// 重新加载配置
        /// </summary>
        public static void Reload()
        {
            // Rows fetched before this call keep their old values.
            sInstance = CreateInstance(AssetPath);
        }

        #endregion
    }
    /// <summary>
    /// 装修 - 皮肤配置
    /// </summary>
    public sealed class CFurnitureSkinCfg : ICfgProtoBase
    {
        /// <summary>
        /// 皮肤表
        /// </summary>
        public int ID { get; }

        /// <summary>
        /// 类型
        /// </summary>
        public int Type { get; }

        /// <summary>
        /// 图标
        /// </summary>
        [ClientOnly]
        public string Icon { get; } = "";

        /// <summary>
        /// 等级
        /// </summary>
        public int Level { get; }

        /// <summary>
        /// 威望
        /// </summary>
        public int Prestige { get; }

        /// <summary>
        /// 货币ID
        /// </summary>
        public int CurrencyID { get; }

        /// <summary>
        /// 货币数值
        /// </summary>
        public int CurrencyValue { get; }

        /// <summary>
        /// 门派牌匾样式
        /// </summary>
        [ClientOnly]
        public string DoorDisplaykey { get; } = "";

        /// <summary>
        /// 立柱样式
        /// </summary>
        [ClientOnly]
        public string PillarDisplaykey { get; } = "";

        /// <summary>
        /// 房间墙纸
        /// </summary>
        [ClientOnly]
        public string WallDisplaykey { get; } = "";

        /// <summary>
        /// 地面材质
        /// </summary>
        [ClientOnly]
        public string FloorMaterial { get; } = "";

        /// <summary>
        /// 占地方块
        /// </summary>
        [ClientOnly]
        public IReadOnlyList<int> Size { get; }

        /// <summary>
        /// 是否必须购买
        /// </summary>
        public bool RestrictBuy { get; }

        /// <summary>
        /// 展示期限
        /// </summary>
        public int ShowTime { get; }

        /// <summary>
        /// 展示等级限制
        /// </summary>
        public int ShowLevel { get; }

        /// <summary>
        /// 界面展示 顺序
        /// </summary>
        [ClientOnly]
        public int Sort { get; }

        /// <summary>
        /// 所属打包
        /// </summary>
        public int Pack { get; }

        /// <summary>
        /// 属性加成列表
        /// </summary>
        public IReadOnlyDictionary<int, int> AffixInfos { get; }

        /// <summary>
        /// 属性加成列表，前端表现文本用
        /// </summary>
        [ClientOnly]
        public IReadOnlyList<int> AffixIDs { get; }

        /// <summary>
        /// Field numbers 2 and 16 have no case here, so if present they fall to default and are
        /// skipped like any unknown tag.
        /// </summary>
        public CFurnitureSkinCfg(CodedInputStream reader)
        {
            Icon = "";
            DoorDisplaykey = "";
            PillarDisplaykey = "";
            WallDisplaykey = "";
            FloorMaterial = "";
            ID = 0;
            Type = 0;
            Icon = "";
            Level = 0;
            Prestige = 0;
            CurrencyID = 0;
            CurrencyValue = 0;
            DoorDisplaykey = "";
            PillarDisplaykey = "";
            WallDisplaykey = "";
            FloorMaterial = "";
            using ObjectPool<List<int>>.PooledObject __sizePooled = ListPool<int>.Get(out var size);
            RestrictBuy = false;
            ShowTime = 0;
            ShowLevel = 0;
            Sort = 0;
            Pack = 0;
            // Plain dictionary, handed directly to AffixInfos at the end.
            var affixInfos = new Dictionary<int, int>();
            using ObjectPool<List<int>>.PooledObject __affixIDsPooled = ListPool<int>.Get(out var affixIDs);
            while (true)
            {
                var tag = reader.ReadTag();
                if (tag == 0)
                    break;
                switch (tag)
                {
                    case 8:
                    {
                        ID = reader.ReadInt32();
                        break;
                    }
                    case 24:
                    {
                        Type = reader.ReadInt32();
                        break;
                    }
                    case 34:
                    {
                        // Tag 34 is field 4 with wire type 2. Interning lets rows with the same
                        // icon share one string.
                        Icon = string.Intern(reader.ReadString());
                        break;
                    }
                    case 40:
                    {
                        Level = reader.ReadInt32();
                        break;
                    }
                    case 48:
                    {
                        Prestige = reader.ReadInt32();
                        break;
                    }
                    case 56:
                    {
                        CurrencyID = reader.ReadInt32();
                        break;
                    }
                    case 64:
                    {
                        CurrencyValue = reader.ReadInt32();
                        break;
                    }
                    case 74:
                    {
                        DoorDisplaykey = string.Intern(reader.ReadString());
                        break;
                    }
                    case 82:
                    {
                        PillarDisplaykey = string.Intern(reader.ReadString());
                        break;
                    }
                    case 90:
                    {
                        WallDisplaykey = string.Intern(reader.ReadString());
                        break;
                    }
                    case 98:
                    {
                        FloorMaterial = string.Intern(reader.ReadString());
                        break;
                    }
                    case 106:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // Size is packed field 13 (tag 106). Ints are read until the nested
                            // limit, so its length follows the data.
                            while (!reader.ReachedLimit)
                            {
                                size.Add(reader.ReadInt32());
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 112:
                    {
                        // Tag 112 is field 14. Any nonzero varint reads as true.
                        RestrictBuy = reader.ReadBool();
                        break;
                    }
                    case 120:
                    {
                        ShowTime = reader.ReadInt32();
                        break;
                    }
                    case 136:
                    {
                        // Tag 136 is field 17 (17 << 3). Because it is above 127 it is written as
                        // a two-byte varint tag, which ReadTag decodes like any other.
                        ShowLevel = reader.ReadInt32();
                        break;
                    }
                    case 144:
                    {
                        Sort = reader.ReadInt32();
                        break;
                    }
                    case 152:
                    {
                        Pack = reader.ReadInt32();
                        break;
                    }
                    case 162:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // Tag 162 is field 20, one map entry per occurrence. Inner tag 8 is
                            // the affix key and tag 16 its value, each defaulting to 0 when
                            // absent. For example, an entry with key 3 and value 50 adds
                            // AffixInfos[3] = 50.
                            int __affixInfosKeyValue = 0;
                            int __affixInfosValueValue = 0;
                            while (true)
                            {
                                uint key = reader.ReadTag();
                                if (key == 0)
                                    break;
                                switch (key)
                                {
                                    case 8:
                                    {
                                        __affixInfosKeyValue = reader.ReadInt32();
                                        break;
                                    }
                                    case 16:
                                    {
                                        __affixInfosValueValue = reader.ReadInt32();
                                        break;
                                    }
                                    default:
                                    {
                                        reader.SkipLastField();
                                        break;
                                    }
                                }
                            }
                            // A repeated affix key makes Dictionary.Add throw, aborting the row.
                            affixInfos.Add(__affixInfosKeyValue, __affixInfosValueValue);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 170:
                    {
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                // AffixIDs is packed field 21 (tag 170), read up to the nested
                                // limit.
                                affixIDs.Add(reader.ReadInt32());
                            }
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
            // Both lists become arrays, empty rather than null when their fields are absent.
            this.Size = size.ToArray();
            this.AffixInfos = affixInfos;
            this.AffixIDs = affixIDs.ToArray();
        }
        #region Cfg

        /// <summary>
        /// Caches for Name and SourceDesc, each filled on first read from a key built from ID. For
        /// example, ID 7 gives TXT_FurnitureSkin_Name_7 and TXT_FurnitureSkin_SourceDesc_7. A null
        /// helper result is not cached, so the lookup repeats on the next read.
        /// </summary>
        private string mName;

        private string mSourceDesc;

        /// <summary>
        /// 皮肤名称
        /// </summary>
        public string Name => mName ?? (mName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_FurnitureSkin_Name_{ID}")));

        /// <summary>
        /// 来源描述
        /// </summary>
        public string SourceDesc => mSourceDesc ?? (mSourceDesc = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_FurnitureSkin_SourceDesc_{ID}")));

        #endregion
    }
}

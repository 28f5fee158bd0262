/*
 * Decodes the furniture level table from a protobuf byte stream into two read-only maps: rows
 * keyed by int ID, and a group map from an int key to a CListInt32InnerMessage. The constructor
 * reads field 1 as a row count to presize the row dictionary, field 2 as one row entry, and field
 * 3 as one group-map entry. Each entry nests its value message in the same reader. Each row holds
 * a level, group, reward ID, a 64-bit reward time and a reward cap. Static helpers serve row
 * lookups from a lazily built instance, and Reload rebuilds it from AssetPath.
 */
using System.Buffers;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using GARBEZO;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    /// <summary>
    /// 装修 - 家具等级分组
    /// </summary>
    public sealed class CFurnitureLv : ConfigBase<CFurnitureLv, CFurnitureLvCfg, int>, IConfig<CFurnitureLvCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/FurnitureLv.bytes";

        public const string FileName = "FurnitureLv.bytes";

        /// <summary>
        /// 配置条数
        /// </summary>
        public int CfgCount { get; }

        public IReadOnlyDictionary<int, CFurnitureLvCfg> Configs { get; }

        /// <summary>
        /// group => 含有该组的家具列表
        /// </summary>
        public IReadOnlyDictionary<int, CListInt32InnerMessage> FurnitureLvMap { get; }

        public CFurnitureLv(CodedInputStream reader)
        {
            CfgCount = 0;
            var configs = new Dictionary<int, CFurnitureLvCfg>();
            // The group map is never presized, because the count field only sizes the row
            // dictionary.
            var furnitureLvMap = new Dictionary<int, CListInt32InnerMessage>();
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
                        // Example: a count of 200 read before any entry gives capacity 200. A
                        // count read after entries keeps the already filled dictionary.
                        if (CfgCount > 0 && configs.Count == 0)
                        {
                            configs = new Dictionary<int, CFurnitureLvCfg>(CfgCount);
                        }
                        break;
                    }
                    case 18:
                    {
                        if (reader.ReadMessageStart())
                        {
                            int __idValue = 0;
                            CFurnitureLvCfg __cfgValue = null;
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
                                            __cfgValue = new CFurnitureLvCfg(reader);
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
                            // Dictionary.Add throws on a repeated row ID, stopping the load.
                            configs.Add(__idValue, __cfgValue);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 26:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // These are the entry defaults. A missing key field means key 0, and a
                            // missing value field stores null in FurnitureLvMap.
                            int __furnitureLvMapKeyValue = 0;
                            CListInt32InnerMessage __furnitureLvMapValueValue = null;
                            while (true)
                            {
                                uint key = reader.ReadTag();
                                if (key == 0)
                                    break;
                                switch (key)
                                {
                                    case 8:
                                    {
                                        __furnitureLvMapKeyValue = reader.ReadInt32();
                                        break;
                                    }
                                    case 18:
                                    {
                                        if (reader.ReadMessageStart())
                                        {
                                            // The value message parses itself from the shared
                                            // reader, then ReadMessageEnd closes that nested scope
                                            // before the entry's next tag is read.
                                            __furnitureLvMapValueValue = new CListInt32InnerMessage(reader);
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
                            // A repeated group key throws here, just like a repeated row ID.
                            furnitureLvMap.Add(__furnitureLvMapKeyValue, __furnitureLvMapValueValue);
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
            // Both dictionaries are exposed exactly as built, with no copy.
            this.FurnitureLvMap = furnitureLvMap;
        }
        #region Helper

        private static CFurnitureLv sInstance;

        /// <summary>
        /// Cached after first access. Only Reload replaces it.
        /// </summary>
        public static CFurnitureLv Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// Looks up rows only. FurnitureLvMap has to be reached through Instance.
        /// </summary>
        public static CFurnitureLvCfg I(int typeID)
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
            // Swaps the cached table. References taken from the old one stay usable but reflect
            // the previous load.
            sInstance = CreateInstance(AssetPath);
        }

        #endregion
    }
    /// <summary>
    /// 装修 - 家具等级分组配置
    /// </summary>
    public sealed class CFurnitureLvCfg : ICfgProtoBase
    {
        /// <summary>
        /// 家具ID
        /// </summary>
        public int ID { get; }

        /// <summary>
        /// 等级
        /// </summary>
        public int Lv { get; }

        /// <summary>
        /// 分组序列
        /// </summary>
        public int Group { get; }

        /// <summary>
        /// 奖励组ID
        /// </summary>
        public int RewardID { get; }

        /// <summary>
        /// 奖励组最大时间（秒）
        /// </summary>
        public long RewardTime { get; }

        /// <summary>
        /// 产出值上限
        /// </summary>
        public int RewardMax { get; }

        /// <summary>
        /// Fields 1 to 6 are all varints: tags 8, 16, 24, 32, 40 and 48 are field &lt;&lt; 3 with
        /// wire type 0. Unknown tags are skipped.
        /// </summary>
        public CFurnitureLvCfg(CodedInputStream reader)
        {
            ID = 0;
            Lv = 0;
            Group = 0;
            RewardID = 0;
            // Every field stays zero when the row omits it.
            RewardTime = 0L;
            RewardMax = 0;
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
                    case 16:
                    {
                        Lv = reader.ReadInt32();
                        break;
                    }
                    case 24:
                    {
                        Group = reader.ReadInt32();
                        break;
                    }
                    case 32:
                    {
                        RewardID = reader.ReadInt32();
                        break;
                    }
                    case 40:
                    {
                        // Field 5 is read as a 64-bit int, so reward times beyond the int range
                        // decode intact.
                        RewardTime = reader.ReadInt64();
                        break;
                    }
                    case 48:
                    {
                        RewardMax = reader.ReadInt32();
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }
    }
}

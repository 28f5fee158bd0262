/*
 * Loads the equipment enchantment table from a protobuf byte stream into read-only lookups, served
 * through a lazily built static instance. The container constructor reads the top-level tags in
 * turn. A count presizes the row dictionary. Repeated map entries pair an int key with a
 * CHeroEquipAttributeCfg row, and other repeated map entries fill GroupMaxLevels. Each entry is a
 * nested message read up to its own limit, and the row inside it is parsed by the
 * CHeroEquipAttributeCfg constructor on the same reader. I, Count and ContainsKey all go through
 * Instance, so the first of them triggers the load from AssetPath, and Reload swaps in a freshly
 * built table.
 */
using System.Collections.Generic;
using GARBEZO;
using Owner = GameCommon.Cfg.CHeroEquipAttribute;


namespace GameCommon.Cfg
{
    #region Class

    /// <summary>
    /// 武将装备附魔
    /// </summary>
    public sealed class CHeroEquipAttribute :
        ConfigBase<CHeroEquipAttribute, CHeroEquipAttributeCfg, int>, IConfig<CHeroEquipAttributeCfg, int>
    {
        /// <summary>
        /// Path passed to CreateInstance by both Instance and Reload; FileName is the same file
        /// without its folder.
        /// </summary>
        public const string AssetPath = "Assets/Res/Config/ProtoGen/HeroEquipAttribute.bytes";
        public const string FileName = "HeroEquipAttribute.bytes";
        /// <summary>
        /// Cached table: null until Instance is first read, then replaced as a whole by Reload.
        /// </summary>
        private static CHeroEquipAttribute sInstance;
        /// <summary>
        /// The count as written in the stream (field 1). It is used only to presize the dictionary;
        /// the static Count reports Configs.Count instead.
        /// </summary>
        public int CfgCount { get; }

        /// <summary>
        /// Rows are keyed by the map entry's own key field (entry field 1), not by the row's ID
        /// property.
        /// </summary>
        public IReadOnlyDictionary<int, CHeroEquipAttributeCfg> Configs { get; }

        /// <summary>
        /// Filled from the field 3 map entries. Key and value are entry fields 1 and 2, and either
        /// one defaults to 0 when the entry leaves it out.
        /// </summary>
        public IReadOnlyDictionary<int, int> GroupMaxLevels { get; }

        #region Method

        /// <summary>
        /// Loops until ReadTag returns 0, which Google.Protobuf does at the end of the input or at
        /// the current limit. A tag is field number &lt;&lt; 3 | wire type, so 8 is field 1 as a
        /// varint, 18 is field 2 length-delimited and 26 is field 3 length-delimited. Results build
        /// up in locals and are published to the get-only properties only at tag 0.
        /// </summary>
        public CHeroEquipAttribute(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = default;
            var _temp_Configs = new Dictionary<int, CHeroEquipAttributeCfg>();
            var _temp_GroupMaxLevels = new Dictionary<int, int>();
            while (true)
            {
                uint tag = reader.ReadTag();
                switch (tag)
                {
                    // This is the only exit, so after construction both dictionaries are non-null;
                    // an empty stream gives two empty maps.
                    case 0:
                        {
                            Configs = _temp_Configs;
                            GroupMaxLevels = _temp_GroupMaxLevels;
                            return;
                        }
                    case 8:
                        {
                            CfgCount = reader.ReadInt32();
                            // Presizes only while no entry has been added, so a count that arrives
                            // after some entries cannot drop them. For example, CfgCount 120 read
                            // first gives capacity 120, while a count of 0 or below keeps the
                            // default dictionary.
                            if (CfgCount > 0 && _temp_Configs.Count == 0)
                            {
                                _temp_Configs = new Dictionary<int, CHeroEquipAttributeCfg>(CfgCount);
                            }
                            break;
                        }
                    case 18:
                        {
                            // An entry is read only when ReadMessageStart returns true. Key and
                            // value start at their defaults, so an entry without a key is stored
                            // under 0 and an entry without a row stores null.
                            if (reader.ReadMessageStart())
                            {
                                int Configs_key = default;
                                CHeroEquipAttributeCfg Configs_value = default;
                                while (true)
                                {
                                    uint tag2 = reader.ReadTag();
                                    switch (tag2)
                                    {
                                        // Here tag 0 marks the end of the entry's limit, not of
                                        // the whole stream. Dictionary.Add throws
                                        // ArgumentException on a key that was already added, so a
                                        // repeated key makes the constructor fail.
                                        case 0:
                                            {
                                                _temp_Configs.Add(Configs_key, Configs_value);
                                                reader.ReadMessageEnd(false);
                                                // The goto is needed because break would only leave
                                                // the switch, and the while loop would keep reading
                                                // tags past the entry.
                                                goto EndOf_Loop_2;
                                            }
                                        case 8:
                                            {
                                                Configs_key = reader.ReadInt32();
                                                break;
                                            }
                                        case 18:
                                            {
                                                if (reader.ReadMessageStart())
                                                {
                                                    // The row constructor reads until tag 0 at the value
                                                    // message's limit. ReadMessageEnd then pairs with
                                                    // the ReadMessageStart above, before the entry's
                                                    // next tag is read.
                                                    Configs_value = new CHeroEquipAttributeCfg(reader);
                                                    reader.ReadMessageEnd(false);
                                                }
                                                break;
                                            }
                                        // Unknown fields inside an entry are skipped with
                                        // SkipLastField instead of stopping the read.
                                        default:
                                            {
                                                reader.SkipLastField();
                                                break;
                                            }
                                    }
                                }
                            EndOf_Loop_2:
                                ;
                            }
                            break;
                        }
                    // Same entry shape as above, except that the value is a plain int at tag 16
                    // (field 2, varint).
                    case 26:
                        {
                            if (reader.ReadMessageStart())
                            {
                                int GroupMaxLevels_key = default;
                                int GroupMaxLevels_value = default;
                                while (true)
                                {
                                    uint tag2 = reader.ReadTag();
                                    switch (tag2)
                                    {
                                        case 0:
                                            {
                                                // As with rows, a key that appears twice makes Add
                                                // throw.
                                                _temp_GroupMaxLevels.Add(GroupMaxLevels_key, GroupMaxLevels_value);
                                                reader.ReadMessageEnd(false);
                                                goto EndOf_Loop_3;
                                            }
                                        case 8:
                                            {
                                                GroupMaxLevels_key = reader.ReadInt32();
                                                break;
                                            }
                                        case 16:
                                            {
                                                GroupMaxLevels_value = reader.ReadInt32();
                                                break;
                                            }
                                        default:
                                            {
                                                reader.SkipLastField();
                                                break;
                                            }
                                    }
                                }
                            EndOf_Loop_3:
                                ;
                            }
                            break;
                        }
                    // Any top-level tag other than 8, 18 or 26 is skipped, and reading goes on.
                    default:
                        {
                            reader.SkipLastField();
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Built on first access by the inherited CreateInstance from AssetPath and kept in
        /// sInstance. Later reads return the cached table until Reload runs.
        /// </summary>
        public static CHeroEquipAttribute Instance =>
            sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// 获取 单条配置，没有返回null
        /// </summary>
        public static CHeroEquipAttributeCfg I(int typeID)
        {
            // Returns null rather than throwing for an unknown ID, so callers must check the
            // result.
            if (!Instance.Configs.TryGetValue(typeID, out var outValue))
            {
                return null;
            }
            return outValue;
        }

        /// <summary>
        /// 获取 数量
        /// </summary>
        public static int Count => Instance.Configs.Count;

        /// <summary>
        /// 获取是否存在
        /// </summary>
        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

        /// <summary>
        /// 重新加载表格配置
        /// </summary>
        public static void Reload()
        {
            // Rebuilds right away. Only sInstance is replaced, so references to the old table or
            // its rows still see the old data.
            sInstance = CreateInstance(AssetPath);
        }

        #endregion
    }

    /// <summary>
    /// 武将装备附魔单条配置
    /// </summary>
    public sealed class CHeroEquipAttributeCfg : ICfgProtoBase
    {
        /// <summary>
        /// 附魔id
        /// </summary>
        public int ID { get; }

        /// <summary>
        /// 属性组id
        /// </summary>
        public int GroupID { get; }

        /// <summary>
        /// 等级
        /// </summary>
        public int Level { get; }

        /// <summary>
        /// 生效类型
        /// </summary>
        public int EffectType { get; }

        /// <summary>
        /// 生效模板
        /// </summary>
        public int EffectTemplate { get; }

        /// <summary>
        /// 生效参数
        /// </summary>
        public int EffectParam { get; }

        /// <summary>
        /// 属性特修点
        /// </summary>
        public int Power { get; }

        #region Method

        /// <summary>
        /// Reads fields 1 to 7 as int32 varints at tags 8, 16, 24, 32, 40, 48 and 56 (field
        /// &lt;&lt; 3). A field missing from the message stays 0, and unknown tags are skipped. Tag
        /// 0 comes at the value message's limit, which is why the container calls ReadMessageEnd
        /// right after this constructor.
        /// </summary>
        public CHeroEquipAttributeCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            ID = default;
            GroupID = default;
            Level = default;
            EffectType = default;
            EffectTemplate = default;
            EffectParam = default;
            Power = default;
            while (true)
            {
                uint tag = reader.ReadTag();
                switch (tag)
                {
                    case 0:
                        {
                            return;
                        }
                    case 8:
                        {
                            ID = reader.ReadInt32();
                            break;
                        }
                    case 16:
                        {
                            GroupID = reader.ReadInt32();
                            break;
                        }
                    case 24:
                        {
                            Level = reader.ReadInt32();
                            break;
                        }
                    case 32:
                        {
                            EffectType = reader.ReadInt32();
                            break;
                        }
                    case 40:
                        {
                            EffectTemplate = reader.ReadInt32();
                            break;
                        }
                    case 48:
                        {
                            EffectParam = reader.ReadInt32();
                            break;
                        }
                    case 56:
                        {
                            Power = reader.ReadInt32();
                            break;
                        }
                    // Skipping an unknown field keeps the loop going instead of ending the row
                    // early.
                    default:
                        {
                            reader.SkipLastField();
                            break;
                        }
                }
            }
        }
        #endregion
    }

    #endregion

}

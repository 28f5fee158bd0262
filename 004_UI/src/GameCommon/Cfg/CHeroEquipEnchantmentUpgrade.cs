/*
 * Loads the enchantment upgrade table from a protobuf stream into an ID-keyed row dictionary and
 * an int-to-int GroupMaxLevels map, served through a lazily built static instance. The container
 * constructor reads a presizing count (field 1) and row map entries (field 2), whose values are
 * parsed by the CHeroEquipEnchantmentUpgradeCfg constructor on the shared reader. It also reads
 * GroupMaxLevels entries (field 3). Each row reads five ints and two int maps, CostItems and
 * AffixInfos, and every map entry has its key at tag 8 and its value at tag 16. Lookups go through
 * Instance, which loads on first use, and Reload replaces it.
 */
using System.Collections.Generic;
using GARBEZO;
using Owner = GameCommon.Cfg.CHeroEquipEnchantmentUpgrade;


namespace GameCommon.Cfg
{
    #region Class

    /// <summary>
    /// 武将装备附魔强化表
    /// </summary>
    public sealed class CHeroEquipEnchantmentUpgrade :
        ConfigBase<CHeroEquipEnchantmentUpgrade, CHeroEquipEnchantmentUpgradeCfg, int>, IConfig<CHeroEquipEnchantmentUpgradeCfg, int>
    {
        /// <summary>
        /// Path passed to CreateInstance by Instance and Reload; FileName is the same file without
        /// its folder.
        /// </summary>
        public const string AssetPath = "Assets/Res/Config/ProtoGen/HeroEquipEnchantmentUpgrade.bytes";
        public const string FileName = "HeroEquipEnchantmentUpgrade.bytes";
        /// <summary>
        /// Cached table: null until Instance is first read, then replaced as a whole by Reload.
        /// </summary>
        private static CHeroEquipEnchantmentUpgrade sInstance;
        /// <summary>
        /// The count as written in the stream. It only presizes the dictionary; the static Count
        /// reports Configs.Count.
        /// </summary>
        public int CfgCount { get; }

        /// <summary>
        /// Keyed by each map entry's key field, not by the row's own ID property.
        /// </summary>
        public IReadOnlyDictionary<int, CHeroEquipEnchantmentUpgradeCfg> Configs { get; }

        /// <summary>
        /// Filled from the field 3 entries, with 0 for a key or value that an entry leaves out.
        /// </summary>
        public IReadOnlyDictionary<int, int> GroupMaxLevels { get; }

        #region Method

        /// <summary>
        /// Tags are field &lt;&lt; 3 | wire type: 8 is the count varint, 18 a row entry and 26 a
        /// GroupMaxLevels entry, both length-delimited. ReadTag returns 0 at the end of the input,
        /// and only then are the locals published, so both maps are non-null after construction.
        /// </summary>
        public CHeroEquipEnchantmentUpgrade(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = default;
            var _temp_Configs = new Dictionary<int, CHeroEquipEnchantmentUpgradeCfg>();
            var _temp_GroupMaxLevels = new Dictionary<int, int>();
            while (true)
            {
                uint tag = reader.ReadTag();
                switch (tag)
                {
                    case 0:
                        {
                            // An empty stream gives two empty dictionaries here.
                            Configs = _temp_Configs;
                            GroupMaxLevels = _temp_GroupMaxLevels;
                            return;
                        }
                    case 8:
                        {
                            CfgCount = reader.ReadInt32();
                            // Presizes only while no row has been added, so entries read before a
                            // late count are kept. For example, CfgCount 50 read first gives
                            // capacity 50, and a count of 0 or below keeps the default dictionary.
                            if (CfgCount > 0 && _temp_Configs.Count == 0)
                            {
                                _temp_Configs = new Dictionary<int, CHeroEquipEnchantmentUpgradeCfg>(CfgCount);
                            }
                            break;
                        }
                    case 18:
                        {
                            // Key and value start at their defaults, so an entry missing its key
                            // is stored under 0 and one missing its row stores null.
                            if (reader.ReadMessageStart())
                            {
                                int Configs_key = default;
                                CHeroEquipEnchantmentUpgradeCfg Configs_value = default;
                                while (true)
                                {
                                    uint tag2 = reader.ReadTag();
                                    switch (tag2)
                                    {
                                        // Tag 0 here is the end of this entry's limit. Add throws
                                        // ArgumentException on a repeated key, and the whole load
                                        // fails with it.
                                        case 0:
                                            {
                                                _temp_Configs.Add(Configs_key, Configs_value);
                                                reader.ReadMessageEnd(false);
                                                // goto leaves the entry's while loop; a break would
                                                // only leave the switch.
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
                                                    // The row constructor reads until the value
                                                    // message's limit, and ReadMessageEnd must follow
                                                    // before the entry's next tag is read.
                                                    Configs_value = new CHeroEquipEnchantmentUpgradeCfg(reader);
                                                    reader.ReadMessageEnd(false);
                                                }
                                                break;
                                            }
                                        // Unknown entry fields are skipped instead of ending the
                                        // entry.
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
                    case 26:
                        {
                            // Same entry shape as the row map, but the value is a varint int at
                            // tag 16.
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
                                                // A GroupMaxLevels key that was already added also
                                                // makes Add throw.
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
                    // Top-level tags other than 8, 18 and 26 are skipped.
                    default:
                        {
                            reader.SkipLastField();
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Loaded on first access through the inherited CreateInstance and cached. I, Count and
        /// ContainsKey all go through this property.
        /// </summary>
        public static CHeroEquipEnchantmentUpgrade Instance =>
            sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// 获取 单条配置，没有返回null
        /// </summary>
        public static CHeroEquipEnchantmentUpgradeCfg I(int typeID)
        {
            // Returns null for an unknown ID rather than throwing, so callers must check the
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
            // Builds a new table right away. References to the previous table or its rows still
            // see the old data.
            sInstance = CreateInstance(AssetPath);
        }

        #endregion
    }

    /// <summary>
    /// 武将装备附魔强化表单条配置
    /// </summary>
    public sealed class CHeroEquipEnchantmentUpgradeCfg : ICfgProtoBase
    {
        /// <summary>
        /// id
        /// </summary>
        public int ID { get; }

        /// <summary>
        /// 属性组id
        /// </summary>
        public int GroupID { get; }

        /// <summary>
        /// 附魔卷轴等级
        /// </summary>
        public int EnchantmentLevel { get; }

        /// <summary>
        /// 生效buff数量
        /// </summary>
        public int BuffNum { get; }

        /// <summary>
        /// 赛季声望获得比例/万分比
        /// </summary>
        public int SeasonRepu { get; }

        /// <summary>
        /// 需要道具消耗
        /// </summary>
        public IReadOnlyDictionary<int, int> CostItems { get; }

        /// <summary>
        /// Buff索引，关联HeroEquipAttributeGroup，-1代表无词条, EffectType=47
        /// </summary>
        public IReadOnlyDictionary<int, int> AffixInfos { get; }

        #region Method

        /// <summary>
        /// Fields 1 to 5 are int varints at tags 8 to 40. CostItems is field 6 (tag 50) and
        /// AffixInfos is field 7 (tag 58), both repeated map entries. Any field absent from the row
        /// stays 0 or leaves its map empty, and unknown tags are skipped.
        /// </summary>
        public CHeroEquipEnchantmentUpgradeCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            ID = default;
            GroupID = default;
            EnchantmentLevel = default;
            BuffNum = default;
            SeasonRepu = default;
            // Both maps build in locals and are assigned only at tag 0, so a row with neither
            // field still gets two empty maps, not null.
            var _temp_CostItems = new Dictionary<int, int>();
            var _temp_AffixInfos = new Dictionary<int, int>();
            while (true)
            {
                uint tag = reader.ReadTag();
                switch (tag)
                {
                    case 0:
                        {
                            // Tag 0 comes at this row's message limit, and the container then
                            // calls ReadMessageEnd on the same reader.
                            CostItems = _temp_CostItems;
                            AffixInfos = _temp_AffixInfos;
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
                            EnchantmentLevel = reader.ReadInt32();
                            break;
                        }
                    case 32:
                        {
                            BuffNum = reader.ReadInt32();
                            break;
                        }
                    case 40:
                        {
                            SeasonRepu = reader.ReadInt32();
                            break;
                        }
                    case 50:
                        {
                            // Each cost entry is its own nested message. Key and value start at 0,
                            // so an entry without a value records a cost of 0.
                            if (reader.ReadMessageStart())
                            {
                                int CostItems_key = default;
                                int CostItems_value = default;
                                while (true)
                                {
                                    uint tag2 = reader.ReadTag();
                                    switch (tag2)
                                    {
                                        case 0:
                                            {
                                                // A repeated item key within one row makes Add
                                                // throw, which fails the whole table load.
                                                _temp_CostItems.Add(CostItems_key, CostItems_value);
                                                reader.ReadMessageEnd(false);
                                                // goto is needed to leave the inner while loop;
                                                // break would only end the switch.
                                                goto EndOf_Loop_2;
                                            }
                                        case 8:
                                            {
                                                CostItems_key = reader.ReadInt32();
                                                break;
                                            }
                                        case 16:
                                            {
                                                CostItems_value = reader.ReadInt32();
                                                break;
                                            }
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
                    case 58:
                        {
                            // AffixInfos entries are read the same way. ReadInt32 also decodes
                            // negative values, so a value of -1 comes through unchanged.
                            if (reader.ReadMessageStart())
                            {
                                int AffixInfos_key = default;
                                int AffixInfos_value = default;
                                while (true)
                                {
                                    uint tag2 = reader.ReadTag();
                                    switch (tag2)
                                    {
                                        case 0:
                                            {
                                                // Here too, a key that appears twice in one row
                                                // throws.
                                                _temp_AffixInfos.Add(AffixInfos_key, AffixInfos_value);
                                                reader.ReadMessageEnd(false);
                                                goto EndOf_Loop_3;
                                            }
                                        case 8:
                                            {
                                                AffixInfos_key = reader.ReadInt32();
                                                break;
                                            }
                                        case 16:
                                            {
                                                AffixInfos_value = reader.ReadInt32();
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
                    // Unknown row fields are skipped, and reading continues.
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

/*
 * Loads the equipment level table from a protobuf stream into an ID-keyed row dictionary, an
 * int-to-int GroupMaxLevels map and an AllUpMaterialIds array, served through a lazily built
 * static instance. The container constructor reads a presizing count (field 1), row map entries
 * (field 2), GroupMaxLevels entries (field 3) and a packed int list (field 4) gathered in a pooled
 * list. The row values are parsed by the CHeroEquipLevelCfg constructor on the same reader. Each
 * row holds four ints, two packed int lists and two int maps. Lookups go through Instance, which
 * loads on first use, and Reload replaces it.
 */
using System.Collections.Generic;
using GARBEZO;
using GameCommon.Pool;
using Owner = GameCommon.Cfg.CHeroEquipLevel;


namespace GameCommon.Cfg
{
    #region Class

    /// <summary>
    /// 武将装备升级表
    /// </summary>
    public sealed class CHeroEquipLevel :
        ConfigBase<CHeroEquipLevel, CHeroEquipLevelCfg, int>, IConfig<CHeroEquipLevelCfg, int>
    {
        /// <summary>
        /// Path passed to CreateInstance by Instance and Reload; FileName is the same file without
        /// its folder.
        /// </summary>
        public const string AssetPath = "Assets/Res/Config/ProtoGen/HeroEquipLevel.bytes";
        public const string FileName = "HeroEquipLevel.bytes";
        /// <summary>
        /// Cached table: null until Instance is first read, then replaced by Reload.
        /// </summary>
        private static CHeroEquipLevel sInstance;
        /// <summary>
        /// The count as written in the stream. It only presizes the dictionary and is not the
        /// static Count, which reports Configs.Count.
        /// </summary>
        public int CfgCount { get; }

        /// <summary>
        /// Keyed by the map entry's key field, not by the row's ID property.
        /// </summary>
        public IReadOnlyDictionary<int, CHeroEquipLevelCfg> Configs { get; }

        /// <summary>
        /// Filled from the field 3 entries. A key or value that an entry leaves out becomes 0.
        /// </summary>
        public IReadOnlyDictionary<int, int> GroupMaxLevels { get; }

        /// <summary>
        /// 所有升级消耗材料
        /// </summary>
        public IReadOnlyList<int> AllUpMaterialIds { get; }

        #region Method

        /// <summary>
        /// Tags are field &lt;&lt; 3 | wire type: 8 is the count, 18 a row entry, 26 a
        /// GroupMaxLevels entry and 34 the packed material list. The loop ends only when ReadTag
        /// returns 0 at the end of the input, and that is where every result is published.
        /// </summary>
        public CHeroEquipLevel(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = default;
            var _temp_Configs = new Dictionary<int, CHeroEquipLevelCfg>();
            var _temp_GroupMaxLevels = new Dictionary<int, int>();
            // The pooled list only gathers AllUpMaterialIds during the read. The using block
            // disposes its handle when the constructor returns or throws.
            using (ListPool<int>.Get(out List<int> _temp_AllUpMaterialIds))
            {
            while (true)
            {
                uint tag = reader.ReadTag();
                switch (tag)
                {
                    case 0:
                        {
                            Configs = _temp_Configs;
                            GroupMaxLevels = _temp_GroupMaxLevels;
                            // ToArray copies into a new array, so the published list does not
                            // share storage with the pooled list. An absent field gives an empty
                            // array.
                            AllUpMaterialIds = _temp_AllUpMaterialIds.ToArray();
                            return;
                        }
                    case 8:
                        {
                            CfgCount = reader.ReadInt32();
                            // Presizes only while nothing has been added, so rows read before a
                            // late count are not lost. A count of 0 or below keeps the default
                            // dictionary.
                            if (CfgCount > 0 && _temp_Configs.Count == 0)
                            {
                                _temp_Configs = new Dictionary<int, CHeroEquipLevelCfg>(CfgCount);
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
                                CHeroEquipLevelCfg Configs_value = default;
                                while (true)
                                {
                                    uint tag2 = reader.ReadTag();
                                    switch (tag2)
                                    {
                                        // Tag 0 here is the end of this entry's limit. Add throws
                                        // ArgumentException on a key that was already added, and
                                        // the load fails.
                                        case 0:
                                            {
                                                _temp_Configs.Add(Configs_key, Configs_value);
                                                reader.ReadMessageEnd(false);
                                                // goto exits the entry loop; break would only leave
                                                // the switch.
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
                                                    // The row constructor stops at the value message's
                                                    // limit, and ReadMessageEnd has to follow before the
                                                    // entry's next tag.
                                                    Configs_value = new CHeroEquipLevelCfg(reader);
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
                            EndOf_Loop_2:
                                ;
                            }
                            break;
                        }
                    case 26:
                        {
                            // Same entry layout, with an int value at tag 16 (field 2, varint).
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
                                                // A GroupMaxLevels key that appears twice also
                                                // throws here.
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
                    case 34:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // The material IDs come as one packed block and are read as
                                // varints until its limit; a block holding 101, 102 and 103 adds
                                // three IDs. Duplicates and stream order are kept, and a second
                                // block appends to the first.
                                while (!reader.ReachedLimit)
                                {
                                    int AllUpMaterialIds_item = reader.ReadInt32();
                                    _temp_AllUpMaterialIds.Add(AllUpMaterialIds_item);
                                }
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                    // Top-level tags other than 8, 18, 26 and 34 are skipped.
                    default:
                        {
                            reader.SkipLastField();
                            break;
                        }
                }
            }
            }
        }

        /// <summary>
        /// Loaded on first access through the inherited CreateInstance and cached in sInstance. I,
        /// Count and ContainsKey all pass through here.
        /// </summary>
        public static CHeroEquipLevel Instance =>
            sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// 获取 单条配置，没有返回null
        /// </summary>
        public static CHeroEquipLevelCfg I(int typeID)
        {
            // Returns null for an unknown ID rather than throwing.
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
            // Builds a new table right away. Rows or arrays taken from the old table keep their
            // old contents.
            sInstance = CreateInstance(AssetPath);
        }

        #endregion
    }

    /// <summary>
    /// 武将装备升级表单条配置
    /// </summary>
    public sealed class CHeroEquipLevelCfg : ICfgProtoBase
    {
        /// <summary>
        /// id
        /// </summary>
        public int ID { get; }

        /// <summary>
        /// 组ID
        /// </summary>
        public int GroupID { get; }

        /// <summary>
        /// 等级
        /// </summary>
        public int Level { get; }

        /// <summary>
        /// 升级参数类型,关联HeroEquipUpgradeType.proto
        /// </summary>
        public int UpgradeType { get; }

        /// <summary>
        /// 升级参数
        /// </summary>
        public IReadOnlyList<int> UpgradeParam { get; }

        /// <summary>
        /// 升级需要经验
        /// </summary>
        public IReadOnlyList<int> UpgradeNum { get; }

        /// <summary>
        /// 升级消耗道具
        /// </summary>
        public IReadOnlyDictionary<int, int> CostItems { get; }

        /// <summary>
        /// 分解获得道具
        /// </summary>
        public IReadOnlyDictionary<int, int> DecomposeItems { get; }

        #region Method

        /// <summary>
        /// Fields 1 to 4 are int varints at tags 8 to 32. UpgradeParam (tag 42) and UpgradeNum (tag
        /// 50) are packed int lists, fields 5 and 6. CostItems (tag 58) and DecomposeItems (tag 66)
        /// are map fields 7 and 8. Absent fields stay 0 or empty, and unknown tags are skipped.
        /// </summary>
        public CHeroEquipLevelCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            ID = default;
            GroupID = default;
            Level = default;
            UpgradeType = default;
            // Two pooled lists gather the packed fields. Both are disposed when the using scope
            // ends, so only the arrays copied at tag 0 remain.
            using (ListPool<int>.Get(out List<int> _temp_UpgradeParam))
            using (ListPool<int>.Get(out List<int> _temp_UpgradeNum))
            {
            // The maps build in locals so they can be assigned to the get-only properties at tag
            // 0. A row without them still gets empty maps, not null.
            var _temp_CostItems = new Dictionary<int, int>();
            var _temp_DecomposeItems = new Dictionary<int, int>();
            while (true)
            {
                uint tag = reader.ReadTag();
                switch (tag)
                {
                    case 0:
                        {
                            // Tag 0 comes at this row's message limit. The arrays are copied here
                            // and keep the stream order, so the UpgradeParam and UpgradeNum
                            // positions line up only if the table lists them in matching order.
                            UpgradeParam = _temp_UpgradeParam.ToArray();
                            UpgradeNum = _temp_UpgradeNum.ToArray();
                            CostItems = _temp_CostItems;
                            DecomposeItems = _temp_DecomposeItems;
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
                            UpgradeType = reader.ReadInt32();
                            break;
                        }
                    case 42:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // Varints are read until the packed block's limit; a block holding
                                // 10, 20 and 30 yields three items. Repeated blocks for the same
                                // field append in order.
                                while (!reader.ReachedLimit)
                                {
                                    int UpgradeParam_item = reader.ReadInt32();
                                    _temp_UpgradeParam.Add(UpgradeParam_item);
                                }
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                    case 50:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // UpgradeNum is read the same way into its own pooled list.
                                while (!reader.ReachedLimit)
                                {
                                    int UpgradeNum_item = reader.ReadInt32();
                                    _temp_UpgradeNum.Add(UpgradeNum_item);
                                }
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                    case 58:
                        {
                            // Each cost entry is a nested message. Key and value start at 0, so an
                            // entry without a value records a quantity of 0.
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
                                                // Add throws when an item key repeats within one
                                                // row, which fails the whole table load.
                                                _temp_CostItems.Add(CostItems_key, CostItems_value);
                                                reader.ReadMessageEnd(false);
                                                // goto is needed to leave the inner while loop,
                                                // since break would only end the switch.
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
                    case 66:
                        {
                            // Decompose entries use the same layout as the cost entries, with the
                            // key at tag 8 and the value at tag 16.
                            if (reader.ReadMessageStart())
                            {
                                int DecomposeItems_key = default;
                                int DecomposeItems_value = default;
                                while (true)
                                {
                                    uint tag2 = reader.ReadTag();
                                    switch (tag2)
                                    {
                                        case 0:
                                            {
                                                // A repeated key here also throws.
                                                _temp_DecomposeItems.Add(DecomposeItems_key, DecomposeItems_value);
                                                reader.ReadMessageEnd(false);
                                                goto EndOf_Loop_3;
                                            }
                                        case 8:
                                            {
                                                DecomposeItems_key = reader.ReadInt32();
                                                break;
                                            }
                                        case 16:
                                            {
                                                DecomposeItems_value = reader.ReadInt32();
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
                    // Unknown row fields are skipped, and reading goes on.
                    default:
                        {
                            reader.SkipLastField();
                            break;
                        }
                }
            }
            }
        }
        #endregion
    }

    #endregion
}

/*
 * Decodes the building star table from protobuf bytes into a lazily created singleton. The outer
 * constructor reads a row count and four map fields, each stored as repeated key/value entry
 * messages: rows by ID, plus per-building lookups for max level, first star row and soldier unlock
 * data. Each row is a CBuildingStarCfg, whose constructor reads scalar fields, packed int and long
 * lists gathered in pooled scratch lists, and two int-to-int maps. The static helpers I, Count and
 * ContainsKey all go through Instance, so the first call builds the table; Reload swaps in a fresh
 * one.
 */
#region ////////////////////////////// cfg message begin ///////////////////////////

#pragma warning disable 1591, 0612, 3021, 8981

using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
using GameCommon.Pool;

/// <summary>
/// CBuildingStar
/// </summary>
namespace GameCommon.Cfg
{
    public sealed partial class CBuildingStar : ConfigBase<CBuildingStar, CBuildingStarCfg, int>, IConfig<CBuildingStarCfg, int>
    {
        /// <summary>
        /// Instance and Reload both pass AssetPath to CreateInstance. FileName is the same asset
        /// name without its folder.
        /// </summary>
        public const string AssetPath = "Assets/Res/Config/ProtoGen/BuildingStar.bytes";
        public const string FileName = "BuildingStar.bytes";
        
        /// <summary>
        /// Null until the first Instance access or Reload. Reload replaces the whole object, so a
        /// caller still holding the old Instance keeps reading the old data.
        /// </summary>
        private static CBuildingStar sInstance;
        
        /// <summary>
        /// 配置数量
        /// </summary>
        public int CfgCount { get; }
        /// <summary>
        /// 所有配置
        /// </summary>
        public IReadOnlyDictionary<int, CBuildingStarCfg> Configs { get; }
        /// <summary>
        /// <para>maxLevel2StarId_BuildingID</para>
        /// <para>BuildingID，满级所需Star</para>
        /// </summary>
        public IReadOnlyDictionary<int, int> MaxLevels { get; }
        /// <summary>
        /// <para>buildingStar2FirstStarId_BuildingID</para>
        /// <para>BuildingID，第一个CBuildingStarCfg的ID</para>
        /// </summary>
        public IReadOnlyDictionary<int, int> BuildingFirstStar { get; }
        /// <summary>
        /// <para>表 SoldierUnlockId_BuildingID_2_SoldierEquipId</para>
        /// <para>BuildingID, 解锁的SoldierEquipId</para>
        /// </summary>
        public IReadOnlyDictionary<int, CDictInt32Int32InnerMessage> SoldierUnlockIds { get; }
        
        /// <summary>
        /// Reads top-level tags until ReadTag returns 0. Tag 8 is field 1, the row count (varint).
        /// Tags 18, 26, 34 and 42 are fields 2 to 5, each a length-delimited map entry. The maps
        /// are filled as local Dictionary objects and exposed read-only only after the loop.
        /// </summary>
        public CBuildingStar(CodedInputStream reader)
        {
            CfgCount = default(int);
            var configs = new Dictionary<int, CBuildingStarCfg>();
            var maxLevels = new Dictionary<int, int>();
            var buildingFirstStar = new Dictionary<int, int>();
            var soldierUnlockIds = new Dictionary<int, CDictInt32Int32InnerMessage>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        // The count only presizes the row dictionary, and only when it is positive
                        // and arrives before any row. For example, a count of 300 read first gives
                        // capacity 300; a count read after rows leaves the existing dictionary and
                        // its rows untouched.
                        CfgCount = reader.ReadInt32();
                        if (CfgCount > 0 && configs.Count == 0)
                        {
                            configs = new Dictionary<int, CBuildingStarCfg>(CfgCount);
                        }
                        break;
                    case 18:
                        // Each row entry follows the protobuf map layout: the key is field 1 (tag
                        // 8) and the row message is field 2 (tag 18). A missing key stays 0, and a
                        // missing row leaves the value null.
                        if (reader.ReadMessageStart())
						{
							var key = default(int);
							var value = default(CBuildingStarCfg);
                            uint tag0;
                            while ((tag0 = reader.ReadTag()) != 0)
                            {
                                switch (tag0)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
										{
											// The row constructor reads the nested row message's
											// fields. ReadMessageEnd is called only inside the
											// branch where ReadMessageStart returned true, which
											// keeps the two calls paired.
											value = new CBuildingStarCfg(reader);
                                            reader.ReadMessageEnd(doSkipLastField: false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Dictionary.Add throws on a repeated key, so two entries with the
                            // same ID make the whole load fail instead of one overwriting the
                            // other.
                            configs.Add(key, value);
                            reader.ReadMessageEnd(doSkipLastField: false);
                        }
                        break;
                    case 26:
                        // MaxLevels entry: an int key (tag 8) and an int value (tag 16), both
                        // varints that stay 0 when absent.
                        if (reader.ReadMessageStart())
						{
							var key = default(int);
							var value = default(int);
                            uint tag0;
                            while ((tag0 = reader.ReadTag()) != 0)
                            {
                                switch (tag0)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 16:
                                        value = reader.ReadInt32();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // A BuildingID that appears twice makes Add throw here as well.
                            maxLevels.Add(key, value);
                            reader.ReadMessageEnd(doSkipLastField: false);
                        }
                        break;
                    case 34:
                        // BuildingFirstStar uses the same int key and int value entry layout as
                        // MaxLevels, from field 4.
                        if (reader.ReadMessageStart())
						{
							var key = default(int);
							var value = default(int);
                            uint tag0;
                            while ((tag0 = reader.ReadTag()) != 0)
                            {
                                switch (tag0)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 16:
                                        value = reader.ReadInt32();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Keyed by BuildingID; a repeated key throws just like the row map.
                            buildingFirstStar.Add(key, value);
                            reader.ReadMessageEnd(doSkipLastField: false);
                        }
                        break;
                    case 42:
                        // SoldierUnlockIds entry from field 5. The value is a nested message
                        // decoded by CDictInt32Int32InnerMessage, and it stays null when tag 18 is
                        // absent from the entry.
                        if (reader.ReadMessageStart())
						{
							var key = default(int);
							var value = default(CDictInt32Int32InnerMessage);
                            uint tag0;
                            while ((tag0 = reader.ReadTag()) != 0)
                            {
                                switch (tag0)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
										{
											value = new CDictInt32Int32InnerMessage(reader);
                                            reader.ReadMessageEnd(doSkipLastField: false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // The entry is stored even when its value is null, so a lookup can
                            // find the key and still get null.
                            soldierUnlockIds.Add(key, value);
                            reader.ReadMessageEnd(doSkipLastField: false);
                        }
                        break;
                    // Unknown top-level fields are skipped, so new columns in the data do not
                    // break this decoder.
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            // Assigned only after the loop, so the get-only properties expose the finished
            // dictionaries through read-only interfaces.
            Configs = configs;
            MaxLevels = maxLevels;
            BuildingFirstStar = buildingFirstStar;
            SoldierUnlockIds = soldierUnlockIds;
        }

        /// <summary>
        /// Built on first access from AssetPath and cached; later calls return the same object
        /// until Reload replaces it.
        /// </summary>
        public static CBuildingStar Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        
        /// <summary>
        /// Returns null for an unknown ID instead of throwing, so callers must check the result.
        /// Calling it also builds the table if it is not loaded yet.
        /// </summary>
        public static CBuildingStarCfg I(int typeID)
        {
            if (!Instance.Configs.TryGetValue(typeID, out CBuildingStarCfg value))
            {
                return null;
            }
            return value;
        }
        
        /// <summary>
        /// Counts the decoded rows, not CfgCount, so it matches the dictionary even if the stored
        /// count differs.
        /// </summary>
        public static int Count => Instance.Configs.Count;
        
        /// <summary>
        /// Tests only the row map, not the per-building lookup maps.
        /// </summary>
        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

        /// <summary>
        /// The 'new' modifier hides the base Reload. This version rebuilds from AssetPath and
        /// replaces the cached instance, so the next I, Count or ContainsKey call sees the new
        /// data.
        /// </summary>
        public static new void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }

    public sealed partial class CBuildingStarCfg : ICfgProtoBase
    {
        /// <summary>
        /// 记录ID，表CBuildingStar中主键
        /// </summary>
        public int ID { get; }
        /// <summary>
        /// 建筑ID
        /// </summary>
        public int BuildingID { get; }
        public int OpenTime { get; }
        public int Star { get; }
        public int Level { get; }
        /// <summary>
        /// 升级BuildingStar时，需要的当前建筑星级
        /// </summary>
        public IReadOnlyList<int> BuildingStar { get; }
        /// <summary>
        /// 升级BuildingStar时，需要的当前建筑等级
        /// </summary>
        public IReadOnlyList<int> BuildingLevel { get; }
        /// <summary>
        /// 升级BuildingStar时，需要的当前兵种配装等级
        /// </summary>
        public IReadOnlyList<int> SoldierEquipLevel1 { get; }
        /// <summary>
        /// 升级BuildingStar时，需要的金币
        /// </summary>
        public long GoldCost { get; }
        /// <summary>
        /// 升级BuildingStar时，需要的材料ID
        /// </summary>
        public IReadOnlyList<int> CostMaterial { get; }
        /// <summary>
        /// 升级到下一个 Star/Level 时， 所需时间，单位：秒
        /// </summary>
        public long UpgradeTime { get; }
        public int PowerCap { get; }
        /// <summary>
        /// 资源类型，1能量
        /// </summary>
        public IReadOnlyList<int> PropType { get; }
        /// <summary>
        /// 资源数量
        /// </summary>
        public IReadOnlyList<long> PropNum { get; }
        /// <summary>
        /// 兵营专用，控制招新兵相关，需要兵营达到这一级才可以展开
        /// </summary>
        public int SoldierProduceNeedBuilding { get; }
        /// <summary>
        /// 兵营专用：兵种配装最大等级，用于【On Show】, 兵种配装界面计算属性
        /// </summary>
        public int SoldierProduceMaxLevel { get; }
        /// <summary>
        /// 联盟建筑升级
        /// </summary>
        public int StarLevel { get; }
        /// <summary>
        /// <para>表 BuildingAttr_BuildingAttrs</para>
        /// <para>键 ConstantID</para>
        /// <para>值 Value</para>
        /// </summary>
        public IReadOnlyDictionary<int, int> AttrInfos { get; }
        /// <summary>
        /// Filled from field 19 using the same int key and int value entry layout as AttrInfos.
        /// </summary>
        public IReadOnlyDictionary<int, int> NeedBuildLevelAttrInfos { get; }
        /// <summary>
        /// 下一级配置项目ID
        /// </summary>
        public int NextStarId { get; }
        /// <summary>
        /// 上一级配置项目ID
        /// </summary>
        public int LastStarId { get; }
        
        /// <summary>
        /// Reads one row. Scalars start at their defaults and are overwritten when their tag
        /// appears. List fields are gathered in pooled lists and copied to arrays before the using
        /// blocks end. The two maps are built as local dictionaries.
        /// </summary>
        public CBuildingStarCfg(CodedInputStream reader)
        {
            ID = default(int);
            BuildingID = default(int);
            OpenTime = default(int);
            Star = default(int);
            Level = default(int);
            // The pooled lists are scratch space only. ToArray below copies them, so no property
            // keeps a reference to a pooled list once the using blocks end.
            using (ListPool<int>.Get(out List<int> buildingStar_DelayInit))
            using (ListPool<int>.Get(out List<int> buildingLevel_DelayInit))
            using (ListPool<int>.Get(out List<int> soldierEquipLevel1_DelayInit))
            {
                GoldCost = default(long);
                using (ListPool<int>.Get(out List<int> costMaterial_DelayInit))
                {
                    UpgradeTime = default(long);
                    PowerCap = default(int);
                    using (ListPool<int>.Get(out List<int> propType_DelayInit))
                    using (ListPool<long>.Get(out List<long> propNum_DelayInit))
                    {
                        SoldierProduceNeedBuilding = default(int);
                        SoldierProduceMaxLevel = default(int);
                        StarLevel = default(int);
                        var attrInfos = new Dictionary<int, int>();
                        var needBuildLevelAttrInfos = new Dictionary<int, int>();
                        NextStarId = default(int);
                        LastStarId = default(int);
                        uint tag;
                        while ((tag = reader.ReadTag()) != 0)
                        {
                            switch (tag)
                            {
                                // Tags 8 to 40 are fields 1 to 5 as varints; for example, 40 = 5
                                // << 3 | 0 gives Level.
                                case 8:
                                    ID = reader.ReadInt32();
                                    break;
                                case 16:
                                    BuildingID = reader.ReadInt32();
                                    break;
                                case 24:
                                    OpenTime = reader.ReadInt32();
                                    break;
                                case 32:
                                    Star = reader.ReadInt32();
                                    break;
                                case 40:
                                    Level = reader.ReadInt32();
                                    break;
                                // Tag 50 is field 6 in packed form: varints are read until
                                // ReachedLimit, that is, until the nested length is used up. An
                                // unpacked tag 48 for the same field would reach the default case
                                // and be skipped.
                                case 50:
                                    if (reader.ReadMessageStart())
                                    {
                                        while (!reader.ReachedLimit)
                                        {
                                            int item = reader.ReadInt32();
                                            buildingStar_DelayInit.Add(item);
                                        }
                                        reader.ReadMessageEnd(doSkipLastField: false);
                                    }
                                    break;
                                // Tag 58 is field 7, read in the same packed way into
                                // BuildingLevel.
                                case 58:
                                    if (reader.ReadMessageStart())
                                    {
                                        while (!reader.ReachedLimit)
                                        {
                                            int item = reader.ReadInt32();
                                            buildingLevel_DelayInit.Add(item);
                                        }
                                        reader.ReadMessageEnd(doSkipLastField: false);
                                    }
                                    break;
                                // Tag 66 is field 8, read in the same packed way into
                                // SoldierEquipLevel1.
                                case 66:
                                    if (reader.ReadMessageStart())
                                    {
                                        while (!reader.ReachedLimit)
                                        {
                                            int item = reader.ReadInt32();
                                            soldierEquipLevel1_DelayInit.Add(item);
                                        }
                                        reader.ReadMessageEnd(doSkipLastField: false);
                                    }
                                    break;
                                // Tag 72 is field 9. GoldCost is read as a 64-bit varint, so costs
                                // above the int range still fit.
                                case 72:
                                    GoldCost = reader.ReadInt64();
                                    break;
                                // Tag 82 is field 10, packed int material IDs for CostMaterial.
                                case 82:
                                    if (reader.ReadMessageStart())
                                    {
                                        while (!reader.ReachedLimit)
                                        {
                                            int item = reader.ReadInt32();
                                            costMaterial_DelayInit.Add(item);
                                        }
                                        reader.ReadMessageEnd(doSkipLastField: false);
                                    }
                                    break;
                                // Tag 88 is field 11, a 64-bit varint for UpgradeTime.
                                case 88:
                                    UpgradeTime = reader.ReadInt64();
                                    break;
                                // Tag 96 is field 12, PowerCap as a 32-bit varint.
                                case 96:
                                    PowerCap = reader.ReadInt32();
                                    break;
                                // Tag 106 is field 13, packed ints for PropType.
                                case 106:
                                    if (reader.ReadMessageStart())
                                    {
                                        while (!reader.ReachedLimit)
                                        {
                                            int item = reader.ReadInt32();
                                            propType_DelayInit.Add(item);
                                        }
                                        reader.ReadMessageEnd(doSkipLastField: false);
                                    }
                                    break;
                                // Tag 114 is field 14, packed 64-bit values for PropNum. The
                                // decoder reads it separately from PropType, so each list keeps
                                // whatever length the data gives.
                                case 114:
                                    if (reader.ReadMessageStart())
                                    {
                                        while (!reader.ReachedLimit)
                                        {
                                            long item = reader.ReadInt64();
                                            propNum_DelayInit.Add(item);
                                        }
                                        reader.ReadMessageEnd(doSkipLastField: false);
                                    }
                                    break;
                                // Tags 120, 128 and 136 are fields 15 to 17 as varints. From field
                                // 16 on, the tag itself takes two bytes on the wire, but ReadTag
                                // returns the same combined number either way.
                                case 120:
                                    SoldierProduceNeedBuilding = reader.ReadInt32();
                                    break;
                                case 128:
                                    SoldierProduceMaxLevel = reader.ReadInt32();
                                    break;
                                case 136:
                                    StarLevel = reader.ReadInt32();
                                    break;
                                case 146:
                                    // Tag 146 is field 18, one AttrInfos entry per occurrence: the
                                    // ConstantID key at tag 8 and the value at tag 16, each 0 if
                                    // absent. A repeated key makes Add throw.
                                    if (reader.ReadMessageStart())
									{
										var key = default(int);
										var value = default(int);
                                        uint tag0;
                                        while ((tag0 = reader.ReadTag()) != 0)
                                        {
                                            switch (tag0)
                                            {
                                                case 8:
                                                    key = reader.ReadInt32();
                                                    break;
                                                case 16:
                                                    value = reader.ReadInt32();
                                                    break;
                                                default:
                                                    reader.SkipLastField();
                                                    break;
                                            }
                                        }
                                        attrInfos.Add(key, value);
                                        reader.ReadMessageEnd(doSkipLastField: false);
                                    }
                                    break;
                                case 154:
                                    // Tag 154 is field 19, NeedBuildLevelAttrInfos entries in the
                                    // same layout and with the same rule for repeated keys.
                                    if (reader.ReadMessageStart())
									{
										var key = default(int);
										var value = default(int);
                                        uint tag0;
                                        while ((tag0 = reader.ReadTag()) != 0)
                                        {
                                            switch (tag0)
                                            {
                                                case 8:
                                                    key = reader.ReadInt32();
                                                    break;
                                                case 16:
                                                    value = reader.ReadInt32();
                                                    break;
                                                default:
                                                    reader.SkipLastField();
                                                    break;
                                            }
                                        }
                                        needBuildLevelAttrInfos.Add(key, value);
                                        reader.ReadMessageEnd(doSkipLastField: false);
                                    }
                                    break;
                                // Tags 160 and 168 are fields 20 and 21. NextStarId and LastStarId
                                // stay 0 when the tag is absent.
                                case 160:
                                    NextStarId = reader.ReadInt32();
                                    break;
                                case 168:
                                    LastStarId = reader.ReadInt32();
                                    break;
                                default:
                                    reader.SkipLastField();
                                    break;
                            }
                        }
                        // ToArray copies each pooled list; a list field missing from the data
                        // gives an empty array, never null.
                        BuildingStar = buildingStar_DelayInit.ToArray();
                        BuildingLevel = buildingLevel_DelayInit.ToArray();
                        SoldierEquipLevel1 = soldierEquipLevel1_DelayInit.ToArray();
                        CostMaterial = costMaterial_DelayInit.ToArray();
                        PropType = propType_DelayInit.ToArray();
                        PropNum = propNum_DelayInit.ToArray();
                        // Both maps are exposed as the local dictionaries built above and are
                        // empty when no entry tag appeared.
                        AttrInfos = attrInfos;
                        NeedBuildLevelAttrInfos = needBuildLevelAttrInfos;
                    }
                }
            }
        }
        
    }
}

#pragma warning restore 1591, 0612, 3021, 8981

#endregion ////////////////////////////// cfg message end ///////////////////////////

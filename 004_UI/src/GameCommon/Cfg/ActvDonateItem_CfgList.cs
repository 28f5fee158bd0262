/*
 * Loads the donate item table from a protobuf-encoded byte asset into a lazily created singleton
 * that holds the rows by ID plus several precomputed indexes. The constructor reads the top-level
 * fields in whatever order they arrive. An optional count presizes the row map, and row entries
 * are parsed by the row constructor on the shared reader. A block of item IDs is gathered in a
 * pooled list, and three group-keyed maps hold inner dictionary or list messages. Each row carries
 * its own date list, read the same way as the item IDs. All static accessors go through Instance,
 * so the first call loads from AssetPath and Reload swaps in a fresh object.
 */
using System.Collections.Generic;

namespace GameCommon.Cfg
{
    /// <summary>
    /// 捐赠道具表
    /// </summary>
    public sealed class CActvDonateItem : ConfigBase<CActvDonateItem, CActvDonateItemCfg, int>, IConfig<CActvDonateItemCfg, int>
    {
        /// <summary>
        /// 数据源路径
        /// </summary>
        public const string AssetPath = @"Assets/Res/Config/ProtoGen/ActvDonateItem.bytes";
        
        /// <summary>
        /// 原始数据文件名
        /// </summary>
        public const string FileName = @"ActvDonateItem.bytes";
        
        /// <summary>
        /// 单例
        /// </summary>
        private static CActvDonateItem sInstance;
        
        /// <summary>
        /// 配置数量
        /// </summary>
        public int CfgCount { get; }
            
        /// <summary>
        /// 配置所有配置(/不包含被移除ID的)
        /// </summary>
        public IReadOnlyDictionary<int, CActvDonateItemCfg> Configs { get; }
        
        /// <summary>
        /// 全部捐赠物品
        /// </summary>
        public IReadOnlyList<int> AllDonateItemIDs { get; }
        
        /// <summary>
        /// 根据道具组获取对照组的物品个数(ItemID -> Count)
        /// </summary>
        public IReadOnlyDictionary<int, CDictInt32Int32InnerMessage> Group2ItemIDs { get; }
        
        /// <summary>
        /// 根据活动组获取配置的ID集
        /// </summary>
        public IReadOnlyDictionary<int, CListInt32InnerMessage> Group2IDs { get; }
        
        /// <summary>
        /// 根据道具组获取满足天数条件的物品个数(Day -> Count)
        /// </summary>
        public IReadOnlyDictionary<int, CDictInt32Int32InnerMessage> GroupNeedDay2ItemIDs { get; }
            
        /// <summary>
        /// 构造列表索引
        /// </summary>
        /// <param name="reader"></param>
        public CActvDonateItem(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Starting values keep the object usable when the stream leaves out any field: maps
            // stay empty and the ID array ends up with length 0.
            CfgCount = 0;
            var configs = new Dictionary<int, CActvDonateItemCfg>();
                
            // The using declaration hands the pooled list back when the constructor returns; its
            // contents are copied out with ToArray before that point.
            using var _ = GameCommon.Pool.ListPool<int>.Get(out var allDonateItemIDs);
            var group2ItemIDs = new Dictionary<int, CDictInt32Int32InnerMessage>();
            var group2IDs = new Dictionary<int, CListInt32InnerMessage>();
            var groupNeedDay2ItemIDs = new Dictionary<int, CDictInt32Int32InnerMessage>();
            
            uint tag;
            // ReadTag returns 0 when the input or current limit runs out; a tag is (field number
            // << 3) | wire type.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                // Field 1, varint: the declared row count. Example: 120 read before any row swaps
                // in a map presized to 120. Once rows exist, or for 0 or a negative value, the map
                // is left alone so earlier rows are not dropped.
                case 8:
                    CfgCount = reader.ReadInt32();
                    if (CfgCount > 0 && configs.Count == 0)
                    {
                        configs = new Dictionary<int, CActvDonateItemCfg>(CfgCount);
                    }
                    break;
                // Field 2, length-delimited (18): an entry whose field 1 is the row ID and field 2
                // the row message.
                case 18:
                {
                    // The entry body is read only when ReadMessageStart returns true, and every
                    // successful start is closed by ReadMessageEnd(false) after the loop.
                    if (reader.ReadMessageStart())
                    {
                        // An entry missing its ID is stored under key 0, and one missing its row
                        // is stored with a null value.
                        int key = 0;
                        CActvDonateItemCfg value = null;
                        uint innerTag;
                        while ((innerTag = reader.ReadTag()) != 0)
                        {
                            switch (innerTag)
                            {
                            case 8:
                                key = reader.ReadInt32();
                                break;
                            case 18:
                            {
                                if (reader.ReadMessageStart())
                                {
                                    // The row constructor consumes the nested row from the shared
                                    // reader, and the entry loop then continues with any remaining
                                    // entry fields.
                                    value = new CActvDonateItemCfg(reader);
                                    reader.ReadMessageEnd(false);
                                }
                                break;
                            }
                            default:
                                reader.SkipLastField();
                                break;
                            }
                        }
                        // Add throws on a duplicate ID, which aborts the whole load.
                        configs.Add(key, value);
                        reader.ReadMessageEnd(false);
                    }
                    break;
                }
                    // Field 3, length-delimited (26): a run of int32 varints with no per-value
                    // tags. Example: a block holding 5, 7, 9 appends 5, 7, 9 in that order.
                    // Several such blocks append to the same list, and repeated IDs are kept.
                    case 26:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // Values are read until the reader reaches the limit set for this
                            // block; an empty block adds nothing.
                            while (!reader.ReachedLimit)
                            {
                                int value = reader.ReadInt32();
                                allDonateItemIDs.Add(value);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    // Field 4, length-delimited (34): item-group entries whose value is an inner
                    // dictionary message; the key defaults to 0 and the value to null when
                    // omitted.
                    case 34:
                    {
                        if (reader.ReadMessageStart())
                        {
                            int key = 0;
                            CDictInt32Int32InnerMessage value = null;
                            uint innerTag;
                            while ((innerTag = reader.ReadTag()) != 0)
                            {
                                switch (innerTag)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 18:
                                    {
                                        if (reader.ReadMessageStart())
                                        {
                                            value = new CDictInt32Int32InnerMessage(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    }
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // A repeated group key throws and stops loading.
                            group2ItemIDs.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    // Field 5, length-delimited (42): group entries whose value is an inner list
                    // message, built with the same key/value layout.
                    case 42:
                    {
                        if (reader.ReadMessageStart())
                        {
                            int key = 0;
                            CListInt32InnerMessage value = null;
                            uint innerTag;
                            while ((innerTag = reader.ReadTag()) != 0)
                            {
                                switch (innerTag)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 18:
                                    {
                                        if (reader.ReadMessageStart())
                                        {
                                            value = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    }
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Duplicate keys throw here as well.
                            group2IDs.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    // Field 6, length-delimited (50): another group-keyed map with inner
                    // dictionary values, kept separate from the field-4 map.
                    case 50:
                    {
                        if (reader.ReadMessageStart())
                        {
                            int key = 0;
                            CDictInt32Int32InnerMessage value = null;
                            uint innerTag;
                            while ((innerTag = reader.ReadTag()) != 0)
                            {
                                switch (innerTag)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 18:
                                    {
                                        if (reader.ReadMessageStart())
                                        {
                                            value = new CDictInt32Int32InnerMessage(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    }
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Duplicate keys throw here too.
                            groupNeedDay2ItemIDs.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                // Unknown fields are skipped, so extra fields in newer data do not break loading.
                default:
                    reader.SkipLastField();
                    break;
                }
            }
            
            Configs = configs;
            // The array is filled while the pooled list is still held, since the list is only
            // released when the constructor returns.
            AllDonateItemIDs = allDonateItemIDs.ToArray();
            Group2ItemIDs = group2ItemIDs;
            Group2IDs = group2IDs;
            GroupNeedDay2ItemIDs = groupNeedDay2ItemIDs;
        }
        
        /// <summary>
        /// 获取逻辑脚本
        /// </summary>
        /// <returns>ActvDonateItem</returns>
        public static CActvDonateItem Instance
        {
            // First access loads and caches the object; it stays until Reload assigns a new one.
            get { return null != sInstance ? sInstance : (sInstance = CreateInstance(AssetPath)); }
        }
        
        /// <summary>
        /// 获取配置
        /// </summary>
        /// <param name="typeID">类型ID</param>
        /// <returns>CActvDonateItemCfg</returns>
        public static CActvDonateItemCfg I(int typeID)
        {
            // Yields null for an unknown ID instead of throwing.
            return Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
        }
        
        /// <summary>
        /// 静态获取配置数量(仅只读)
        /// </summary>
        public static int Count
        {
            // Counts the rows actually parsed, not the CfgCount value from the data.
            get { return Instance.Configs.Count; }
        }
        
        /// <summary>
        /// 是否包含指定ID
        /// </summary>
        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }
        
        /// <summary>
        /// 重新加载(数据会重置,请注意)
        /// </summary>
        public static void Reload()
        {
            // Callers that kept the previous object keep its data; only later Instance calls see
            // the reload.
            sInstance = CreateInstance(AssetPath);
        }
    }
    
    /// <summary>
    /// 配置类
    /// </summary>
    public sealed class CActvDonateItemCfg : ICfgProtoBase
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; }
    
        /// <summary>
        /// 物品组
        /// </summary>
        public int ItemGroup { get; }
    
        /// <summary>
        /// 物品ID
        /// </summary>
        public int ItemID { get; }
    
        /// <summary>
        /// 购买物品
        /// </summary>
        public bool PurchaseItem { get; }
    
        /// <summary>
        /// 捐赠积分
        /// </summary>
        public int DonateScore { get; }
    
        /// <summary>
        /// 每次最大捐赠数
        /// </summary>
        public int MaxDonateNum { get; }
    
        /// <summary>
        /// 额外赠送日期
        /// </summary>
        public IReadOnlyList<int> AdditionDate { get; }
        
        /// <summary>
        /// 构造列表节点
        /// </summary>
        /// <param name="reader"></param>
        public CActvDonateItemCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Properties are read-only after construction, so zero and false are the values kept
            // for fields the row omits.
            ID = 0;
            ItemGroup = 0;
            ItemID = 0;
            PurchaseItem = false;
            DonateScore = 0;
            MaxDonateNum = 0;
                
            // This pooled list is also released at the end of the constructor, after AdditionDate
            // has copied it.
            using var _ = GameCommon.Pool.ListPool<int>.Get(out var additionDate);
            uint tag;
            // Varint fields 1 to 6 use tags 8 through 48; a field that repeats keeps its last
            // value.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 16:
                        ItemGroup = reader.ReadInt32();
                        break;
                    case 24:
                        ItemID = reader.ReadInt32();
                        break;
                    // Field 4 is read as a varint boolean.
                    case 32:
                        PurchaseItem = reader.ReadBool();
                        break;
                    case 40:
                        DonateScore = reader.ReadInt32();
                        break;
                    case 48:
                        MaxDonateNum = reader.ReadInt32();
                        break;
                    // Field 7, length-delimited (7 << 3 | 2 = 58): int32 values with no per-value
                    // tags, appended in stream order until the block's limit.
                    case 58:
                    {
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                int value = reader.ReadInt32();
                                additionDate.Add(value);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            // A row without field 7 gets an empty array, never null.
            AdditionDate = additionDate.ToArray();
        }
    }
}

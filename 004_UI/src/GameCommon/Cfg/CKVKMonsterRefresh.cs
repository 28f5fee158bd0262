/*
 * Decodes a protobuf-encoded table of monster refresh rows into an int-keyed row lookup plus a
 * second map from int to int lists, and keeps the result in a lazily loaded static instance. The
 * table constructor walks the top-level tags and hands the reader to the row constructor for each
 * row entry. The row constructor decodes its own scalar fields, one packed int list and three
 * int-to-int maps. Every nested block is opened with ReadMessageStart and closed with
 * ReadMessageEnd, so the reader stays positioned for the next tag. The static accessors all go
 * through Instance, so the first lookup triggers loading, and Reload swaps in a freshly built
 * object.
 */
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    public sealed class CKVKMonsterRefresh : ConfigBase<CKVKMonsterRefresh, CKVKMonsterRefreshCfg, int>, IConfig<CKVKMonsterRefreshCfg, int>, ICfgBase, ICfgProtoBase
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/KVKMonsterRefresh.bytes";
        public const string FileName = "KVKMonsterRefresh.bytes";
        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CKVKMonsterRefreshCfg> Configs { get; }
        /// <summary>
        /// Filled from top-level field 3; each value is parsed by CListInt32InnerMessage from the
        /// entry's nested block.
        /// </summary>
        public IReadOnlyDictionary<int, CListInt32InnerMessage> SeasonAreaIds { get; }
        public CKVKMonsterRefresh(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = default;
            var tempConfigs = new Dictionary<int, CKVKMonsterRefreshCfg>();
            var tempSeasonAreaIds = new Dictionary<int, CListInt32InnerMessage>();
            uint tag;
            // ReadTag returns 0 at the end of the input, which ends the loop; a tag is field
            // number times 8 plus wire type, so 8 is field 1 as a varint, and 18 and 26 are fields
            // 2 and 3 as length-delimited blocks.
            while ((tag = reader.ReadTag()) != 0)
            switch (tag)
            {
                case 8:
                {
                    CfgCount = reader.ReadInt32();
                    // The count only sizes the dictionary in advance, and only if it arrives
                    // before any row has been added; a later count is stored but the existing
                    // dictionary is kept. CfgCount is never checked against the rows actually
                    // read.
                    if (CfgCount > 0 && tempConfigs.Count == 0) { tempConfigs = new Dictionary<int, CKVKMonsterRefreshCfg>(CfgCount); }
                    break;
                }
                case 18:
                {
                    if (reader.ReadMessageStart())
                    {
                        // Key and Value start at their defaults, so an entry without a key field
                        // is stored under 0 and one without a value field is stored as null.
                        int Key = default;
                        CKVKMonsterRefreshCfg Value = default;
                        uint tag1;
                        while ((tag1 = reader.ReadTag()) != 0)
                        switch (tag1)
                        {
                            case 8:
                            {
                                Key = reader.ReadInt32();
                                break;
                            }
                            case 18:
                            {
                                if (reader.ReadMessageStart())
                                {
                                    // The row constructor reads up to the end of the nested block,
                                    // and ReadMessageEnd then closes that block before the entry
                                    // loop reads its next tag.
                                    Value = new CKVKMonsterRefreshCfg(reader);
                                    reader.ReadMessageEnd(false);
                                }
                                break;
                            }
                            // Unknown fields inside an entry are skipped, so extra fields in the
                            // data do not stop loading.
                            default: reader.SkipLastField(); break;
                        }
                        // Dictionary.Add throws on a repeated key, so two entries with the same
                        // key abort the whole table.
                        tempConfigs.Add(Key, Value);
                        reader.ReadMessageEnd(false);
                    }
                    break;
                }
                case 26:
                {
                    if (reader.ReadMessageStart())
                    {
                        int Key = default;
                        CListInt32InnerMessage Value = default;
                        uint tag1;
                        while ((tag1 = reader.ReadTag()) != 0)
                        switch (tag1)
                        {
                            case 8:
                            {
                                Key = reader.ReadInt32();
                                break;
                            }
                            case 18:
                            {
                                if (reader.ReadMessageStart())
                                {
                                    Value = new CListInt32InnerMessage(reader);
                                    reader.ReadMessageEnd(false);
                                }
                                break;
                            }
                            default: reader.SkipLastField(); break;
                        }
                        tempSeasonAreaIds.Add(Key, Value);
                        reader.ReadMessageEnd(false);
                    }
                    break;
                }
                default: reader.SkipLastField(); break;
            }
            // The read-only properties are assigned only after the whole stream has been consumed;
            // until then entries build up in the local dictionaries.
            Configs = tempConfigs;
            SeasonAreaIds = tempSeasonAreaIds;
        }
        private static CKVKMonsterRefresh sInstance;
        /// <summary>
        /// On first access, builds the object through the base class's CreateInstance; later
        /// accesses reuse the cached object until Reload replaces it.
        /// </summary>
        public static CKVKMonsterRefresh Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        public static CKVKMonsterRefreshCfg I(int typeID)
        {
            // Returns null both for an unknown ID and for an entry stored without a value, so
            // ContainsKey is needed to tell these apart.
            return !Instance.Configs.TryGetValue(typeID, out var cfg) ? null : cfg;
        }
        /// <summary>
        /// Reports the number of rows actually loaded, not the CfgCount value.
        /// </summary>
        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }
        public static void Reload()
        {
            // Always rebuilds; references to the previous Instance or its rows that are held
            // elsewhere keep pointing at the old data.
            sInstance = CreateInstance(AssetPath);
        }
    }
    public sealed class CKVKMonsterRefreshCfg : ICfgProtoBase
    {
        public int ID { get; }
        public int GroupID { get; }
        public int AreaID { get; }
        public IReadOnlyList<int> RefreshMonsterLevel { get; }
        public IReadOnlyDictionary<int, int> MonsterNumDict { get; }
        public IReadOnlyDictionary<int, int> MonsterLifeDict { get; }
        public IReadOnlyDictionary<int, int> MonsterRefreshCDDict { get; }
        public CKVKMonsterRefreshCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            ID = default;
            GroupID = default;
            AreaID = default;
            // The pooled list handle is disposed in the finally block whether parsing finishes or
            // throws.
            var ___RefreshMonsterLevel = ListPool<int>.Get(out var tempRefreshMonsterLevel);
            try
            {
                var tempMonsterNumDict = new Dictionary<int, int>();
                var tempMonsterLifeDict = new Dictionary<int, int>();
                var tempMonsterRefreshCDDict = new Dictionary<int, int>();
                uint tag;
                // Fields 1 to 3 are varints (tags 8, 16 and 24), field 4 is a packed int list
                // (34), and fields 5 to 7 are map entries (42, 50 and 58).
                while ((tag = reader.ReadTag()) != 0)
                switch (tag)
                {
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
                        AreaID = reader.ReadInt32();
                        break;
                    }
                    case 34:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // Values are read until the reader reports the block's limit, so an
                            // empty block gives an empty list, and a second block for field 4
                            // appends to the same list.
                            while (!reader.ReachedLimit)
                            {
                                var temp = reader.ReadInt32();
                                tempRefreshMonsterLevel.Add(temp);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 42:
                    {
                        if (reader.ReadMessageStart())
                        {
                            var Key = default(int);
                            var Value = default(int);
                            uint tag1;
                            while ((tag1 = reader.ReadTag()) != 0)
                            switch (tag1)
                            {
                                case 8:
                                {
                                    Key = reader.ReadInt32();
                                    break;
                                }
                                case 16:
                                {
                                    Value = reader.ReadInt32();
                                    break;
                                }
                                default: reader.SkipLastField(); break;
                            }
                            // Each map entry carries its key in field 1 and its value in field 2,
                            // and both default to 0 when absent; a repeated key makes Add throw.
                            tempMonsterNumDict.Add(Key, Value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 50:
                    {
                        if (reader.ReadMessageStart())
                        {
                            var Key = default(int);
                            var Value = default(int);
                            uint tag1;
                            while ((tag1 = reader.ReadTag()) != 0)
                            switch (tag1)
                            {
                                case 8:
                                {
                                    Key = reader.ReadInt32();
                                    break;
                                }
                                case 16:
                                {
                                    Value = reader.ReadInt32();
                                    break;
                                }
                                default: reader.SkipLastField(); break;
                            }
                            tempMonsterLifeDict.Add(Key, Value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 58:
                    {
                        if (reader.ReadMessageStart())
                        {
                            var Key = default(int);
                            var Value = default(int);
                            uint tag1;
                            while ((tag1 = reader.ReadTag()) != 0)
                            switch (tag1)
                            {
                                case 8:
                                {
                                    Key = reader.ReadInt32();
                                    break;
                                }
                                case 16:
                                {
                                    Value = reader.ReadInt32();
                                    break;
                                }
                                default: reader.SkipLastField(); break;
                            }
                            tempMonsterRefreshCDDict.Add(Key, Value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    default: reader.SkipLastField(); break;
                }
                // ToArray copies the values out of the pooled list, so the exposed list stays
                // valid after that list is disposed below.
                RefreshMonsterLevel = tempRefreshMonsterLevel.ToArray();
                MonsterNumDict = tempMonsterNumDict;
                MonsterLifeDict = tempMonsterLifeDict;
                MonsterRefreshCDDict = tempMonsterRefreshCDDict;
            }
            finally
            {
                ((System.IDisposable)___RefreshMonsterLevel).Dispose();
            }
        }
    }
}

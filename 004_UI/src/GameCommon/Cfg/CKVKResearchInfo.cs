/*
 * Decodes the research node table from protobuf bytes into an int-keyed row lookup and a group map
 * from int to int lists, kept in a static instance. The table constructor reads a count hint, then
 * row entries and group entries, and passes the reader to the row constructor for each row. Each
 * row reads its scalar ids and levels, one interned string, three packed int lists taken from a
 * pool and one int-to-int map. The lists are copied into arrays before the pooled lists are
 * released. Lookups go through Instance, which loads the table on first use, and Reload replaces
 * it.
 */
using System;
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    public sealed class CKVKResearchInfo : ConfigBase<CKVKResearchInfo, CKVKResearchInfoCfg, int>, IConfig<CKVKResearchInfoCfg, int>, ICfgBase, ICfgProtoBase
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/KVKResearchInfo.bytes";
        public const string FileName = "KVKResearchInfo.bytes";
        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CKVKResearchInfoCfg> Configs { get; }
        /// <summary>
        /// Filled from top-level field 3 (tag 26); an entry with no nested value is stored as null.
        /// </summary>
        public IReadOnlyDictionary<int, CListInt32InnerMessage> GroupInfos { get; }
        public CKVKResearchInfo(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = default;
            var tempConfigs = new Dictionary<int, CKVKResearchInfoCfg>();
            var tempGroupInfos = new Dictionary<int, CListInt32InnerMessage>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            switch (tag)
            {
                case 8:
                {
                    CfgCount = reader.ReadInt32();
                    // The dictionary is sized in advance only while no row has been stored;
                    // otherwise CfgCount is just kept as read.
                    if (CfgCount > 0 && tempConfigs.Count == 0) { tempConfigs = new Dictionary<int, CKVKResearchInfoCfg>(CfgCount); }
                    break;
                }
                case 18:
                {
                    if (reader.ReadMessageStart())
                    {
                        int Key = default;
                        CKVKResearchInfoCfg Value = default;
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
                                    Value = new CKVKResearchInfoCfg(reader);
                                    reader.ReadMessageEnd(false);
                                }
                                break;
                            }
                            default: reader.SkipLastField(); break;
                        }
                        // An entry without a key field stores its row under 0; a repeated key
                        // makes Add throw and loading fails.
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
                        // Uses the same entry layout as the rows (key in field 1, nested value in
                        // field 2, unknown fields skipped), and a repeated key throws here as
                        // well.
                        tempGroupInfos.Add(Key, Value);
                        reader.ReadMessageEnd(false);
                    }
                    break;
                }
                default: reader.SkipLastField(); break;
            }
            Configs = tempConfigs;
            GroupInfos = tempGroupInfos;
        }
        private static CKVKResearchInfo sInstance;
        public static CKVKResearchInfo Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        public static CKVKResearchInfoCfg I(int typeID)
        {
            // Returns null for an absent ID and for an entry stored without a row.
            return !Instance.Configs.TryGetValue(typeID, out var cfg) ? null : cfg;
        }
        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }
        public static void Reload()
        {
            // Rebuilds from the same asset path and replaces the cached object; references taken
            // earlier keep the old one.
            sInstance = CreateInstance(AssetPath);
        }
    }
    /// <summary>
    /// One research row; its members are get-only and are set only while the constructor reads the
    /// row's nested message.
    /// </summary>
    public sealed class CKVKResearchInfoCfg : ICfgProtoBase
    {
        public int ID { get; }
        public int ResearchID { get; }
        public int GroupID { get; }
        [ClientOnly]
        public IReadOnlyList<int> LineID { get; }
        [ClientOnly]
        public int NodeID { get; }
        public IReadOnlyList<int> RequireResearchID { get; }
        public int RequireLevel { get; }
        public int Stage { get; }
        public int Type { get; }
        [ClientOnly]
        public string SpecialHeroImg { get; }
        public IReadOnlyDictionary<int, int> RequireLineID2ResearchID { get; }
        public IReadOnlyList<int> NextIDs { get; }
        public CKVKResearchInfoCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Starts as the empty string, so the property is never null when field 10 is absent;
            // the later assignment sets the same value again.
            SpecialHeroImg = "";
            ID = default;
            ResearchID = default;
            GroupID = default;
            // Three pooled lists are taken in nested try blocks, so each handle is disposed in its
            // own finally, in reverse order, even if a later Get or the parse throws.
            var ___LineID = ListPool<int>.Get(out var tempLineID);
            try
            {
                NodeID = default;
                var ___RequireResearchID = ListPool<int>.Get(out var tempRequireResearchID);
                try
                {
                    RequireLevel = default;
                    Stage = default;
                    Type = default;
                    SpecialHeroImg = "";
                    var tempRequireLineID2ResearchID = new Dictionary<int, int>();
                    var ___NextIDs = ListPool<int>.Get(out var tempNextIDs);
                    try
                    {
                        uint tag;
                        // Fields 1, 2, 3, 5, 7, 8 and 9 are varints; fields 4, 6 and 12 are packed
                        // int lists; field 10 is a string; and field 11 holds map entries.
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
                                ResearchID = reader.ReadInt32();
                                break;
                            }
                            case 24:
                            {
                                GroupID = reader.ReadInt32();
                                break;
                            }
                            case 34:
                            {
                                if (reader.ReadMessageStart())
                                {
                                    // Reads varints until the block's limit; a repeated field 4
                                    // block keeps appending to the same list.
                                    while (!reader.ReachedLimit)
                                    {
                                        var temp = reader.ReadInt32();
                                        tempLineID.Add(temp);
                                    }
                                    reader.ReadMessageEnd(false);
                                }
                                break;
                            }
                            case 40:
                            {
                                NodeID = reader.ReadInt32();
                                break;
                            }
                            case 50:
                            {
                                if (reader.ReadMessageStart())
                                {
                                    while (!reader.ReachedLimit)
                                    {
                                        var temp = reader.ReadInt32();
                                        tempRequireResearchID.Add(temp);
                                    }
                                    reader.ReadMessageEnd(false);
                                }
                                break;
                            }
                            case 56:
                            {
                                RequireLevel = reader.ReadInt32();
                                break;
                            }
                            case 64:
                            {
                                Stage = reader.ReadInt32();
                                break;
                            }
                            case 72:
                            {
                                Type = reader.ReadInt32();
                                break;
                            }
                            case 82:
                            {
                                // string.Intern returns the shared instance for equal text, so
                                // rows that name the same image share one string object.
                                SpecialHeroImg = string.Intern(reader.ReadString());
                                break;
                            }
                            case 90:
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
                                    // The map entry key comes from field 1 and the value from
                                    // field 2, and both are 0 when absent; a repeated key makes
                                    // Add throw.
                                    tempRequireLineID2ResearchID.Add(Key, Value);
                                    reader.ReadMessageEnd(false);
                                }
                                break;
                            }
                            case 98:
                            {
                                if (reader.ReadMessageStart())
                                {
                                    while (!reader.ReachedLimit)
                                    {
                                        var temp = reader.ReadInt32();
                                        tempNextIDs.Add(temp);
                                    }
                                    reader.ReadMessageEnd(false);
                                }
                                break;
                            }
                            default: reader.SkipLastField(); break;
                        }
                        // The arrays are copied out before the finally blocks dispose the pooled
                        // lists, so the row keeps no reference to pooled storage.
                        LineID = tempLineID.ToArray();
                        RequireResearchID = tempRequireResearchID.ToArray();
                        RequireLineID2ResearchID = tempRequireLineID2ResearchID;
                        NextIDs = tempNextIDs.ToArray();
                    }
                    finally
                    {
                        ((System.IDisposable)___NextIDs).Dispose();
                    }
                }
                finally
                {
                    ((System.IDisposable)___RequireResearchID).Dispose();
                }
            }
            finally
            {
                ((System.IDisposable)___LineID).Dispose();
            }
        }
    }
}

/*
 * Loads the server-segment table from protobuf data, together with a map from an integer key to an
 * integer list and two flat integer lists, and serves them through a lazily created shared
 * instance. The CServerSegment constructor reads the count, the row entries and the extra
 * collections from the top level. It hands each row's nested bytes to CServerSegmentCfg's
 * constructor on the same stream. That constructor reads scalar fields, a string and two packed
 * integer lists, gathering the lists in pooled storage and copying them to arrays before it
 * returns. Rows also expose two localized texts resolved lazily from their ID.
 */
#pragma warning disable
using System.Collections.Generic;

using GARBEZO.Google.Protobuf;


using GameCommon.Pool;

namespace GameCommon.Cfg
{
    /// <summary>
    /// 服务器分段
    /// </summary>
    public sealed class CServerSegment : ConfigBase<CServerSegment, CServerSegmentCfg, int>, IConfig<CServerSegmentCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ServerSegment.bytes";
        public const string FileName = "ServerSegment.bytes";
        
        /// <summary>
        /// Count found in the data; it only presizes Configs and is not checked against the rows
        /// read.
        /// </summary>
        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CServerSegmentCfg> Configs { get; }
        public IReadOnlyDictionary<int, CListInt32InnerMessage> Group2IDs { get; }
        public IReadOnlyList<int> SortedGroup2IDs { get; }
        public IReadOnlyList<int> SortIDs { get; }

        public CServerSegment(CodedInputStream reader)
        {
            CfgCount = 0;
            Dictionary<int, CServerSegmentCfg> tempconfigs = new Dictionary<int, CServerSegmentCfg>();
            Dictionary<int, CListInt32InnerMessage> tempGroup2IDs = new Dictionary<int, CListInt32InnerMessage>();
            using var sortedGroup2IDsReference34 = ListPool<int>.Get(out var sortedGroup2IDs);
            using var sortIDsReference42 = ListPool<int>.Get(out var sortIDs);
            uint tag;
            // Top-level tags: 8 is field 1 (varint count), 18 and 26 are map entries for fields 2
            // and 3, and 34 and 42 are packed int lists for fields 4 and 5.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        CfgCount = reader.ReadInt32();
                        if (CfgCount > 0 && tempconfigs.Count == 0)
                        {
                            // Rebuilt with capacity only while empty, so a count read after rows
                            // keeps them; a count of 12 read first presizes 12 slots.
                            tempconfigs = new Dictionary<int, CServerSegmentCfg>(CfgCount);
                        }

                        break;

                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            // Entry key is field 1 and the row field 2; a missing key stores under
                            // 0 and a missing row stores null.
                            int key = 0;
                            CServerSegmentCfg value = null;
                            uint tagMap;
                            while ((tagMap = reader.ReadTag()) != 0)
                            {
                                switch (tagMap)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            value = new CServerSegmentCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Dictionary.Add throws if an ID repeats, ending the load.
                            tempconfigs.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 26:
                        if (reader.ReadMessageStart())
                        {
                            int key = 0;
                            CListInt32InnerMessage value = null;
                            uint tagMap;
                            while ((tagMap = reader.ReadTag()) != 0)
                            {
                                switch (tagMap)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            value = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            tempGroup2IDs.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 34:
                        if (reader.ReadMessageStart())
                        {
                            // Packed int32s are read until the field's byte limit; each further
                            // occurrence of the tag appends, keeping the order as read.
                            while (!reader.ReachedLimit)
                            {
                                int tempSortedGroup2IDs = reader.ReadInt32();
                                sortedGroup2IDs.Add(tempSortedGroup2IDs);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 42:
                        if (reader.ReadMessageStart())
                        {
                            // Same packed reading, for field 5.
                            while (!reader.ReachedLimit)
                            {
                                int tempSortIDs = reader.ReadInt32();
                                sortIDs.Add(tempSortIDs);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            Configs = tempconfigs;
            Group2IDs = tempGroup2IDs;
            SortedGroup2IDs = sortedGroup2IDs.ToArray();
            // ToArray copies out before the pooled handles are disposed as the constructor exits;
            // a missing field yields an empty array.
            SortIDs = sortIDs.ToArray();
        }

        /// <summary>
        /// First access builds the instance with CreateInstance from AssetPath; later calls reuse
        /// it until Reload.
        /// </summary>
        public static CServerSegment Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        /// <summary>
        /// Null, not an exception, for an ID with no row.
        /// </summary>
        public static CServerSegmentCfg I(int typeID) => Instance.Configs.TryGetValue(typeID, out var config) ? config : null;
        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

        /// <summary>
        /// Rows already taken from the old instance keep their old values.
        /// </summary>
        public static void Reload() => sInstance = CreateInstance(AssetPath);

        private static CServerSegment sInstance;
    }

    /// <summary>
    /// 服务器分段
    /// </summary>
    public sealed class CServerSegmentCfg : ICfgProtoBase
    {
        public int ID { get; }

        [ClientOnly]
        public string DKIcon { get; }
        public int ServerSize { get; }
        public int PointsMin { get; }
        public int PointsMax { get; }
        public int CrossBattleWin { get; }
        public int CrossBattleLose { get; }

        public IReadOnlyList<int> KvkLevel { get; }

        public IReadOnlyList<int> KvkLevelPoints { get; }
        public int GroupID { get; }

        public CServerSegmentCfg(CodedInputStream reader)
        {
            DKIcon = "";
            ID = default;
            DKIcon = "";
            ServerSize = default;
            PointsMin = default;
            PointsMax = default;
            CrossBattleWin = default;
            CrossBattleLose = default;
            // Pooled lists hold the packed values only during this constructor; the using
            // declarations dispose them when it returns.
            using var kvkLevelReference74 = ListPool<int>.Get(out var kvkLevel);
            using var kvkLevelPointsReference82 = ListPool<int>.Get(out var kvkLevelPoints);
            GroupID = default;
            uint tag;
            // Tags 8, 32, 40, 48, 56, 64 and 88 are varint fields 1, 4 to 8 and 11; 26 is field 3
            // as a string; 74 and 82 are packed lists in fields 9 and 10; field 2 and any others
            // are skipped.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 26:
                        // Interned so equal icon strings across rows share one instance; stays ""
                        // when absent.
                        DKIcon = string.Intern(reader.ReadString());
                        break;
                    case 32:
                        ServerSize = reader.ReadInt32();
                        break;
                    case 40:
                        PointsMin = reader.ReadInt32();
                        break;
                    case 48:
                        PointsMax = reader.ReadInt32();
                        break;
                    case 56:
                        CrossBattleWin = reader.ReadInt32();
                        break;
                    case 64:
                        CrossBattleLose = reader.ReadInt32();
                        break;
                    case 74:
                        if (reader.ReadMessageStart())
                        {
                            // Values arrive as one length-delimited block and are read until its
                            // limit; a repeated block appends to the same list.
                            while (!reader.ReachedLimit)
                            {
                                int tempKvkLevel = reader.ReadInt32();
                                kvkLevel.Add(tempKvkLevel);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 82:
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                int tempKvkLevelPoints = reader.ReadInt32();
                                kvkLevelPoints.Add(tempKvkLevelPoints);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 88:
                        GroupID = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            // Each array is a copy independent of the pooled list; the two lists are filled
            // separately and nothing here requires them to have the same length.
            KvkLevel = kvkLevel.ToArray();
            KvkLevelPoints = kvkLevelPoints.ToArray();
        }

        string mName;
        /// <summary>
        /// Text key built from ID, e.g. ID 9 gives TXT_ServerSegment_Name_9, resolved by
        /// CfgHelper.CheckAndConvertCfgTxtToEmpty and cached in mName; recomputed only while the
        /// cache is null.
        /// </summary>
        public string Name => mName == null ? (mName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_ServerSegment_Name_{ID}"))) : mName;

        string mGroupName;
        /// <summary>
        /// Same scheme with the GroupName key, still built from the row ID rather than GroupID, so
        /// rows sharing a GroupID each resolve their own key.
        /// </summary>
        public string GroupName => mGroupName == null ? (mGroupName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_ServerSegment_GroupName_{ID}"))) : mGroupName;

    }
}

/*
 * Loads the server table from protobuf data along with four lookups stored beside it: an
 * int-to-int merge map, a string-to-string merge map, a map from an integer key to an integer
 * list, and a flat integer list. The CServer constructor reads each top-level field into a
 * temporary collection, passing row bytes to CServerCfg's constructor on the same stream. It
 * assigns the read-only properties only after the whole stream is consumed. Static lookups go
 * through Instance, which loads from AssetPath on first use and is replaced by Reload. CServerCfg
 * exposes its numeric fields plus a localized name resolved lazily by ID and a flag derived from
 * ServerType.
 */
#pragma warning disable
using System.Collections.Generic;

using GARBEZO.Google.Protobuf;
using ClientOnly = GARBEZO.Google.Protobuf.ClientOnlyAttribute;


using GameCommon.Pool;

namespace GameCommon.Cfg
{
    /// <summary>
    /// 服务器
    /// </summary>
    public sealed class CServer : ConfigBase<CServer, CServerCfg, int>, IConfig<CServerCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/Server.bytes";
        public const string FileName = "Server.bytes";
        
        /// <summary>
        /// Count written in the data; used only to presize Configs and not compared with the
        /// entries read.
        /// </summary>
        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CServerCfg> Configs { get; }
        public IReadOnlyDictionary<int, int> MergeServer2NewServer { get; }
        public IReadOnlyDictionary<string, string> MergeServer2NewServerStr { get; }
        public IReadOnlyDictionary<int, CListInt32InnerMessage> ArenaGroupIDs { get; }
        public IReadOnlyList<int> MergedServers { get; }

        public CServer(CodedInputStream reader)
        {
            CfgCount = 0;
            Dictionary<int, CServerCfg> tempconfigs = new Dictionary<int, CServerCfg>();
            Dictionary<int, int> temppMergeServer2NewServer = new Dictionary<int, int>();
            Dictionary<string, string> temppMergeServer2NewServerStr = new Dictionary<string, string>();
            Dictionary<int, CListInt32InnerMessage> tempArenaGroupIDs = new Dictionary<int, CListInt32InnerMessage>();
            using var mergedServersReference50 = ListPool<int>.Get(out var mergedServers);
            uint tag;
            // Top-level tags: 8 is the count (field 1, varint); 18, 26, 34 and 42 are map entries
            // for fields 2 to 5; 50 is the packed list in field 6.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        CfgCount = reader.ReadInt32();
                        if (CfgCount > 0 && tempconfigs.Count == 0)
                        {
                            // Only resized while empty, so entries already read are never thrown
                            // away; a count of 300 read first presizes for 300 rows.
                            tempconfigs = new Dictionary<int, CServerCfg>(CfgCount);
                        }

                        break;

                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            // Entry key is field 1 and the row is field 2; an entry without a key
                            // is stored under 0, one without a row stores null.
                            int key = 0;
                            CServerCfg value = null;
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
                                            value = new CServerCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Dictionary.Add throws on a duplicate ID, which ends the load with an
                            // exception.
                            tempconfigs.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 26:
                        if (reader.ReadMessageStart())
                        {
                            // Both parts of this entry are varints (tags 8 and 16); either one
                            // left out reads as 0, so an entry holding only key 12 maps 12 to 0.
                            int key = 0;
                            int value = 0;
                            uint tagMap;
                            while ((tagMap = reader.ReadTag()) != 0)
                            {
                                switch (tagMap)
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
                            temppMergeServer2NewServer.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 34:
                        if (reader.ReadMessageStart())
                        {
                            // Key and value are strings here (tags 10 and 18, fields 1 and 2
                            // length-delimited), each interned; a missing part stays "", so two
                            // entries both lacking a key collide on "" and Add throws.
                            string key = "";
                            string value = "";
                            uint tagMap;
                            while ((tagMap = reader.ReadTag()) != 0)
                            {
                                switch (tagMap)
                                {
                                    case 10:
                                        key = string.Intern(reader.ReadString());
                                        break;
                                    case 18:
                                        value = string.Intern(reader.ReadString());
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            temppMergeServer2NewServerStr.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 42:
                        if (reader.ReadMessageStart())
                        {
                            // Same entry shape as the rows, with a CListInt32InnerMessage read
                            // from the nested bytes as the value.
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
                            tempArenaGroupIDs.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 50:
                        if (reader.ReadMessageStart())
                        {
                            // Packed int32 values are read until the field's byte limit is
                            // reached; further occurrences of tag 50 keep appending.
                            while (!reader.ReachedLimit)
                            {
                                int tempMergedServers = reader.ReadInt32();
                                mergedServers.Add(tempMergedServers);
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
            MergeServer2NewServer = temppMergeServer2NewServer;
            MergeServer2NewServerStr = temppMergeServer2NewServerStr;
            ArenaGroupIDs = tempArenaGroupIDs;
            // ToArray copies out of the pooled list before its handle is disposed as the
            // constructor returns; an absent field gives an empty array.
            MergedServers = mergedServers.ToArray();
        }

        /// <summary>
        /// Loaded lazily by CreateInstance from AssetPath and reused; I, Count and ContainsKey all
        /// read through it.
        /// </summary>
        public static CServer Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        /// <summary>
        /// Returns null for an unknown ID instead of throwing.
        /// </summary>
        public static CServerCfg I(int typeID) => Instance.Configs.TryGetValue(typeID, out var config) ? config : null;
        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

        /// <summary>
        /// Callers that kept the previous instance or its rows keep the old data.
        /// </summary>
        public static void Reload() => sInstance = CreateInstance(AssetPath);

        private static CServer sInstance;
    }

    /// <summary>
    /// 服务器
    /// </summary>
    public sealed class CServerCfg : ICfgProtoBase
    {
        public int ID { get; }
        public int MergeTo { get; }
        public int ArenaGroup { get; }
        public int ServerType { get; }

        public CServerCfg(CodedInputStream reader)
        {
            ID = default;
            MergeTo = default;
            ArenaGroup = default;
            ServerType = default;
            // Fields 1, 3, 6 and 7 arrive as tags 8, 24, 48 and 56, all varints; fields 2, 4, 5
            // and any others are skipped, and each missing field stays 0.
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 24:
                        MergeTo = reader.ReadInt32();
                        break;
                    case 48:
                        ArenaGroup = reader.ReadInt32();
                        break;
                    case 56:
                        ServerType = reader.ReadInt32();
                        break;
                        default:
                            reader.SkipLastField();
                            break;
                }
            }
        }

        string mServerName;
        /// <summary>
        /// Resolves the text key built from ID, e.g. ID 5 gives TXT_Server_ServerName_5, through
        /// CfgHelper.CheckAndConvertCfgTxtToEmpty and caches it; recomputed only while the cache is
        /// null.
        /// </summary>
        public string ServerName => mServerName == null ? (mServerName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_Server_ServerName_{ID}"))) : mServerName;

        /// <summary>
        /// A row whose data lacks field 7 keeps ServerType 0 and so counts as official; any nonzero
        /// ServerType gives false.
        /// </summary>
        public bool IsOfficialServer => ServerType == 0;
    }
}

/*
 * Loads two config tables for a multi-stage score activity from protobuf-encoded streams. The
 * first holds stage rows (content, stage number, duration in seconds, score group, rank and
 * several int lists) together with two lookup maps keyed by content ID. The second holds
 * server-side rows with a reward, a mail ID and an int-to-int map. Each table constructor fills
 * dictionaries from length-delimited key/value entries and hands nested rows to the row
 * constructors on the same reader. Static accessors build one cached instance per table from its
 * asset path, Reload replaces it, and stage rows cache a text value derived from their ID on first
 * use.
 */
using System;
using System.Collections.Generic;
using GARBEZO;
using GameCommon;
using TAttrStar = System.ValueTuple<bool, System.Collections.Generic.IReadOnlyList<int>>;
using TInt32 = System.Int32;
using GameCommon.Cfg;

#pragma warning disable 1591
namespace GameCommon.Cfg
{
    /// <summary>
    /// 多人积分
    /// </summary>
    public sealed class CActvScoreMulti : ConfigBase<CActvScoreMulti, CActvScoreMultiCfg, int>, IConfig<CActvScoreMultiCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvScoreMulti.bytes";
        public const string FileName = "ActvScoreMulti.bytes";

        private static CActvScoreMulti sInstance;

        /// <summary>
        /// Count read from field 1; it is used only to presize Configs.
        /// </summary>
        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CActvScoreMultiCfg> Configs { get; }

        /// <summary>
        /// Key: ContentID
        /// </summary>
        public IReadOnlyDictionary<int, CMultiActvScoreStageInfos> MultiActvScoreStageInfos { get; }
        /// <summary> 内容Id: 该内容的任务总数 </summary>
        public IReadOnlyDictionary<int, int> TotalTaskCounts { get; }

        #region Generate Code

        /// <summary>
        /// Four fields are read: 1 is the count, 2 (tag 18) holds rows for Configs, 3 (tag 26)
        /// entries for MultiActvScoreStageInfos and 4 (tag 34) entries for TotalTaskCounts. The
        /// three maps are filled independently, so a content ID can appear in one map and not in
        /// the others.
        /// </summary>
        public CActvScoreMulti(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = 0;
            var __configs = new System.Collections.Generic.Dictionary<int, CActvScoreMultiCfg>();
            // Both extra maps start at the default capacity whatever CfgCount says.
            var __MultiActvScoreStageInfos = new System.Collections.Generic.Dictionary<int, CMultiActvScoreStageInfos>();
            var __TotalTaskCounts = new System.Collections.Generic.Dictionary<int, int>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            switch (tag)
            {
                case 8:
                    CfgCount = reader.ReadInt32();
                    // Only Configs is presized, and only while it is still empty, so a count read
                    // after some rows never drops them.
                    if (CfgCount > 0 && __configs.Count == 0)
                        __configs = new System.Collections.Generic.Dictionary<int, CActvScoreMultiCfg>(CfgCount);
                    break;
                case 18:
                    if (reader.ReadMessageStart())
                    {
                        // The key defaults to 0 and the row to null when the entry omits them; a
                        // repeated key makes Add throw and ends the load.
                        var __key = 0;
                        CActvScoreMultiCfg __config = null;
                        uint __tag;
                        while ((__tag = reader.ReadTag()) != 0)
                        switch (__tag)
                        {
                            case 8:
                                __key = reader.ReadInt32();
                                break;
                            case 18:
                                if (reader.ReadMessageStart())
                                {
                                    __config = new CActvScoreMultiCfg(reader);
                                    reader.ReadMessageEnd();
                                }
                                break;
                            default:
                                reader.SkipLastField();
                                break;
                        }
                        __configs.Add(__key, __config);
                        reader.ReadMessageEnd();
                    }
                    break;
                case 26:
                    // Same key and nested-message shape as the rows, but the value is decoded by
                    // the CMultiActvScoreStageInfos constructor.
                    if (reader.ReadMessageStart())
                    {
                        var __key = 0;
                        CMultiActvScoreStageInfos __config = null;
                        uint __tag;
                        while ((__tag = reader.ReadTag()) != 0)
                        switch (__tag)
                        {
                            case 8:
                                __key = reader.ReadInt32();
                                break;
                            case 18:
                                if (reader.ReadMessageStart())
                                {
                                    __config = new CMultiActvScoreStageInfos(reader);
                                    reader.ReadMessageEnd();
                                }
                                break;
                            default:
                                reader.SkipLastField();
                                break;
                        }
                        // A repeated content ID throws, and an entry without field 2 maps its key
                        // to null.
                        __MultiActvScoreStageInfos.Add(__key, __config);
                        reader.ReadMessageEnd();
                    }
                    break;
                case 34:
                    if (reader.ReadMessageStart())
                    {
                        // A map entry made of plain varints, key at tag 8 and value at tag 16: an
                        // entry carrying 3 and 12 adds 3 -> 12, and one that omits the value
                        // stores 0.
                        var __key = 0;
                        int __value = 0;
                        uint __tag;
                        while ((__tag = reader.ReadTag()) != 0)
                        switch (__tag)
                        {
                            case 8:
                                __key = reader.ReadInt32();
                                break;
                            case 16:
                                __value = reader.ReadInt32();
                                break;

                            default:
                                reader.SkipLastField();
                                break;
                        }
                        // Add throws on a repeated content ID.
                        __TotalTaskCounts.Add(__key, __value);
                        reader.ReadMessageEnd();
                    }
                    break;
                default:
                    reader.SkipLastField();
                    break;
            }
            Configs = __configs;
            MultiActvScoreStageInfos = __MultiActvScoreStageInfos;
            TotalTaskCounts = __TotalTaskCounts;
        }

        #endregion

        /// <summary>
        /// Built on first access through CreateInstance and then reused.
        /// </summary>
        public static CActvScoreMulti Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        /// <summary>
        /// Returns null for a missing ID.
        /// </summary>
        public static CActvScoreMultiCfg I(int typeID)
        {
            return Instance.Configs.TryGetValue(typeID, out var config) ? config : null;
        }
        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }
        /// <summary>
        /// Swaps in a freshly built table; objects obtained earlier keep the old data.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }
    public sealed class CActvScoreMultiCfg : ICfgProtoBase
    {
        /// <summary> ID </summary>
        public int ID { get; }
        /// <summary> 类型 </summary>
        public int ContentID { get; }
        /// <summary> 阶段 </summary>
        public int Stage { get; }
        /// <summary> 持续时长，单位：秒 </summary>
        public int StageDuration { get; }
        /// <summary> 积分组：多组分数累加 </summary>
        public int ScoreGroup { get; }
        /// <summary> 任务ID </summary>
        public IReadOnlyList<int> TaskID { get; }
        /// <summary> 排名ID </summary>
        public int RankID { get; }
        /// <summary> 活动任务编号 </summary>
        public IReadOnlyList<int> TaskTypes { get; }
        /// <summary> 使用服务器判断状态的任务ID </summary>
        public IReadOnlyList<int> ServerTaskIDs { get; }

        #region Generate Code

        /// <summary>
        /// Fields 1, 2, 4, 5, 6 and 8 are varints (tags 8, 16, 32, 40, 48 and 64). Field 3 (tag 24)
        /// has no case here and falls to the default skip. Tags 58, 74 and 82 are fields 7, 9 and
        /// 10 as length-delimited packed int32 runs, for example 58 = 7 &lt;&lt; 3 | 2.
        /// </summary>
        public CActvScoreMultiCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            ID = 0;
            ContentID = 0;
            Stage = 0;
            StageDuration = 0;
            ScoreGroup = 0;
            // The three pooled list handles are disposed when the constructor returns, so their
            // contents are taken with ToArray before that.
            using var __list_TaskID = GameCommon.Pool.ListPool<int>.Get(out var __reader_TaskID);
            RankID = 0;
            using var __list_TaskTypes = GameCommon.Pool.ListPool<int>.Get(out var __reader_TaskTypes);
            using var __list_ServerTaskIDs = GameCommon.Pool.ListPool<int>.Get(out var __reader_ServerTaskIDs);
            {
                uint tag;
                while ((tag = reader.ReadTag()) != 0)
                switch (tag)
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 16:
                        ContentID = reader.ReadInt32();
                        break;
                    case 32:
                        Stage = reader.ReadInt32();
                        break;
                    case 40:
                        StageDuration = reader.ReadInt32();
                        break;
                    case 48:
                        ScoreGroup = reader.ReadInt32();
                        break;
                    case 58:
                        // Reads values until ReachedLimit marks the end of this run; a second
                        // tag-58 run appends to the same list.
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                            	var __value = reader.ReadInt32();
                            	__reader_TaskID.Add(__value);
                            }
                            reader.ReadMessageEnd();
                        }
                        break;
                    case 64:
                        RankID = reader.ReadInt32();
                        break;
                    case 74:
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                            	var __value = reader.ReadInt32();
                            	__reader_TaskTypes.Add(__value);
                            }
                            reader.ReadMessageEnd();
                        }
                        break;
                    case 82:
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                            	var __value = reader.ReadInt32();
                            	__reader_ServerTaskIDs.Add(__value);
                            }
                            reader.ReadMessageEnd();
                        }
                        break;

                    default:
                        reader.SkipLastField();
                        break;
                }
                // A list whose field never appears becomes an empty array, not null.
                TaskID = __reader_TaskID.ToArray();
                TaskTypes = __reader_TaskTypes.ToArray();
                ServerTaskIDs = __reader_ServerTaskIDs.ToArray();
            }
        }
        #endregion

        /// <summary> 阶段名称 (TXT_ActvScoreMulti_StageName_{0}) </summary>
        public string StageName => mStageName ?? (mStageName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_ActvScoreMulti_StageName_{ID}")));
        /// <summary>
        /// Cache for StageName, which builds a key from ID (ID 12 gives
        /// TXT_ActvScoreMulti_StageName_12), interns it and stores what
        /// CfgHelper.CheckAndConvertCfgTxtToEmpty returns. A null result is not cached, so the
        /// lookup runs again on the next read.
        /// </summary>
        private string mStageName;
    }
    /// <summary>
    /// 多人积分--服务器
    /// </summary>
    public sealed class CActvScoreMultiServer : ConfigBase<CActvScoreMultiServer, CActvScoreMultiServerCfg, int>, IConfig<CActvScoreMultiServerCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvScoreMultiServer.bytes";
        public const string FileName = "ActvScoreMultiServer.bytes";

        private static CActvScoreMultiServer sInstance;

        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CActvScoreMultiServerCfg> Configs { get; }

        #region Generate Code

        /// <summary>
        /// Reads only the count (tag 8) and the row entries (tag 18); any other field is skipped.
        /// </summary>
        public CActvScoreMultiServer(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = 0;
            var __configs = new System.Collections.Generic.Dictionary<int, CActvScoreMultiServerCfg>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            switch (tag)
            {
                case 8:
                    CfgCount = reader.ReadInt32();
                    if (CfgCount > 0 && __configs.Count == 0)
                        __configs = new System.Collections.Generic.Dictionary<int, CActvScoreMultiServerCfg>(CfgCount);
                    break;
                case 18:
                    if (reader.ReadMessageStart())
                    {
                        // A missing key gives 0, a missing row gives null, and a duplicate key
                        // throws from Add.
                        var __key = 0;
                        CActvScoreMultiServerCfg __config = null;
                        uint __tag;
                        while ((__tag = reader.ReadTag()) != 0)
                        switch (__tag)
                        {
                            case 8:
                                __key = reader.ReadInt32();
                                break;
                            case 18:
                                if (reader.ReadMessageStart())
                                {
                                    __config = new CActvScoreMultiServerCfg(reader);
                                    reader.ReadMessageEnd();
                                }
                                break;
                            default:
                                reader.SkipLastField();
                                break;
                        }
                        __configs.Add(__key, __config);
                        reader.ReadMessageEnd();
                    }
                    break;
                default:
                    reader.SkipLastField();
                    break;
            }
            Configs = __configs;
        }

        #endregion

        /// <summary>
        /// Cached on first use, separately from the CActvScoreMulti instance; reloading one does
        /// not reload the other.
        /// </summary>
        public static CActvScoreMultiServer Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        public static CActvScoreMultiServerCfg I(int typeID)
        {
            return Instance.Configs.TryGetValue(typeID, out var config) ? config : null;
        }
        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }
    /// <summary>
    /// Server-side row: ID, ServerReward and MailID are varints at tags 8, 16 and 24, and
    /// AffixInfos is built from field 4 entries.
    /// </summary>
    public sealed class CActvScoreMultiServerCfg : ICfgProtoBase
    {
        /// <summary> ID </summary>
        public int ID { get; }
        /// <summary> 最终排行榜奖励 -> CReward </summary>
        public int ServerReward { get; }
        /// <summary> 奖励邮件 </summary>
        public int MailID { get; }
        /// <summary> 词条(KillingLadyLimit:邓拉尼战士桑尼最大刷新层数) </summary>
        public IReadOnlyDictionary<int, int> AffixInfos { get; }

        #region Generate Code

        public CActvScoreMultiServerCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            ID = 0;
            ServerReward = 0;
            MailID = 0;
            // A plain Dictionary is filled here and exposed read-only once the loop ends.
            var __AffixInfos = new System.Collections.Generic.Dictionary<int, int>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            switch (tag)
            {
                case 8:
                    ID = reader.ReadInt32();
                    break;
                case 16:
                    ServerReward = reader.ReadInt32();
                    break;
                case 24:
                    MailID = reader.ReadInt32();
                    break;
                case 34:
                    // Each tag-34 entry adds one pair, with the key at tag 8 and the value at tag
                    // 16. An entry with 1 and 5 adds 1 -> 5, an omitted value adds 0, and a
                    // repeated key throws.
                    if (reader.ReadMessageStart())
                    {
                        var __key = 0;
                        int __value = 0;
                        uint __tag;
                        while ((__tag = reader.ReadTag()) != 0)
                        switch (__tag)
                        {
                            case 8:
                                __key = reader.ReadInt32();
                                break;
                            case 16:
                                __value = reader.ReadInt32();
                                break;

                            default:
                                reader.SkipLastField();
                                break;
                        }
                        __AffixInfos.Add(__key, __value);
                        reader.ReadMessageEnd();
                    }
                    break;
                default:
                    reader.SkipLastField();
                    break;
            }
            AffixInfos = __AffixInfos;
        }
        #endregion
    }
}

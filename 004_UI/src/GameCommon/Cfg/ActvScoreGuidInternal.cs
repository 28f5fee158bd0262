/*
 * Loads two config tables from protobuf-encoded streams. The first maps an int key to rows holding
 * a server reward value and a list of task IDs. The second maps keys to reward rows and also fills
 * a separate map from a group number to an int-list message. Each table constructor reads an
 * optional count (field 1) and repeated length-delimited entries, each holding a key (field 1) and
 * a nested row (field 2), which the row constructor decodes from the same reader. Static accessors
 * build one cached instance per table from its asset path through CreateInstance and look rows up
 * by key, and Reload replaces that instance.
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
    /// 联盟积分内部
    /// </summary>
    public sealed class CActvScoreGuidInternal : ConfigBase<CActvScoreGuidInternal, CActvScoreGuidInternalCfg, int>, IConfig<CActvScoreGuidInternalCfg, int>
    {
        /// <summary>
        /// Path that Instance and Reload pass to CreateInstance; FileName below is the same name
        /// without the directory.
        /// </summary>
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvScoreGuidInternal.bytes";
        public const string FileName = "ActvScoreGuidInternal.bytes";

        /// <summary>
        /// Null until Instance or Reload first runs; Reload replaces it as a whole.
        /// </summary>
        private static CActvScoreGuidInternal sInstance;

        /// <summary>
        /// Value of field 1, or 0 if the stream has none; it only presizes the dictionary and is
        /// not compared with the number of entries actually read.
        /// </summary>
        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CActvScoreGuidInternalCfg> Configs { get; }

        #region Generate Code

        /// <summary>
        /// Reads tags until ReadTag returns 0 at the end of the input. Tags follow protobuf's
        /// (field &lt;&lt; 3) | wire type rule, so 8 is field 1 as a varint and 18 is field 2 as a
        /// length-delimited entry (2 &lt;&lt; 3 | 2).
        /// </summary>
        public CActvScoreGuidInternal(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = 0;
            var __configs = new System.Collections.Generic.Dictionary<int, CActvScoreGuidInternalCfg>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            switch (tag)
            {
                case 8:
                    CfgCount = reader.ReadInt32();
                    // Presizes only while nothing has been added, so a count that arrives after
                    // some entries never replaces the dictionary and drops them; a zero or
                    // negative count keeps the default capacity, since a negative capacity would
                    // throw.
                    if (CfgCount > 0 && __configs.Count == 0)
                        __configs = new System.Collections.Generic.Dictionary<int, CActvScoreGuidInternalCfg>(CfgCount);
                    break;
                case 18:
                    // Each entry is a nested message; when ReadMessageStart returns false the
                    // entry is not read and nothing is added.
                    if (reader.ReadMessageStart())
                    {
                        var __key = 0;
                        CActvScoreGuidInternalCfg __config = null;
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
                                    // The row constructor consumes the nested row from the shared
                                    // reader, and ReadMessageEnd runs only after it returns, so
                                    // the row's own tag loop must stop at the end of that nested
                                    // message.
                                    __config = new CActvScoreGuidInternalCfg(reader);
                                    reader.ReadMessageEnd();
                                }
                                break;
                            default:
                                // Unknown inner fields are skipped rather than rejected, which
                                // keeps the reader aligned when the data carries extra columns.
                                reader.SkipLastField();
                                break;
                        }
                        // Dictionary.Add throws on a repeated key, so two entries with the same
                        // key abort the whole load.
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
        /// The first access builds the table through CreateInstance with AssetPath and caches it in
        /// sInstance; later accesses return the cached object.
        /// </summary>
        public static CActvScoreGuidInternal Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        /// <summary>
        /// Returns the row for typeID, or null when the key is absent or its row was stored as
        /// null.
        /// </summary>
        public static CActvScoreGuidInternalCfg I(int typeID)
        {
            return Instance.Configs.TryGetValue(typeID, out var config) ? config : null;
        }
        /// <summary>
        /// Counts the entries actually in the dictionary, which can differ from CfgCount; like
        /// ContainsKey, reading it loads the table first if needed.
        /// </summary>
        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }
        /// <summary>
        /// Builds a new table from AssetPath and replaces the cached one; references to the old
        /// instance or its rows taken earlier keep pointing at the old data.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }
    /// <summary>
    /// One row of the first table, built only by the table constructor from a nested message; every
    /// property is read-only and set once there.
    /// </summary>
    public sealed class CActvScoreGuidInternalCfg : ICfgProtoBase
    {
        /// <summary> ID </summary>
        public int ID { get; }
        /// <summary> 奖励服 </summary>
        public int ServerReward { get; }
        /// <summary> 进度里程碑任务 </summary>
        public IReadOnlyList<int> TaskID { get; }

        #region Generate Code

        public CActvScoreGuidInternalCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            ID = 0;
            ServerReward = 0;
            // The pooled list's handle is disposed when the constructor ends, so its contents are
            // turned into an array before that and TaskID never refers to the pooled list itself.
            using var __list_TaskID = GameCommon.Pool.ListPool<int>.Get(out var __reader_TaskID);
            {
                uint tag;
                while ((tag = reader.ReadTag()) != 0)
                switch (tag)
                {
                    // Field 1 as a varint is ID and field 2 as a varint (tag 16) is ServerReward;
                    // a missing field leaves 0.
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 16:
                        ServerReward = reader.ReadInt32();
                        break;
                    // Tag 26 is field 3, length-delimited: a packed run of int32 values read until
                    // ReachedLimit, so a run encoding 5 and 7 gives TaskID [5, 7]. Several tag-26
                    // runs append to the same list.
                    case 26:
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

                    default:
                        reader.SkipLastField();
                        break;
                }
                // An absent field 3 yields an empty array, not null.
                TaskID = __reader_TaskID.ToArray();
            }
        }
        #endregion
    }
    /// <summary>
    /// 积分奖励(公会)
    /// </summary>
    public sealed class CActvScoreGuidInternalReward : ConfigBase<CActvScoreGuidInternalReward, CActvScoreGuidInternalRewardCfg, int>, IConfig<CActvScoreGuidInternalRewardCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvScoreGuidInternalReward.bytes";
        public const string FileName = "ActvScoreGuidInternalReward.bytes";

        private static CActvScoreGuidInternalReward sInstance;

        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CActvScoreGuidInternalRewardCfg> Configs { get; }

        /// <summary> RewardGroup -> CListInt32InnerMessage </summary>
        public IReadOnlyDictionary<int, CListInt32InnerMessage> Group2Ids { get; }

        #region Generate Code

        /// <summary>
        /// Same layout as the table above, plus field 3 (tag 26), whose entries pair a key with a
        /// CListInt32InnerMessage and fill Group2Ids. Configs and Group2Ids are filled
        /// independently, and nothing here checks that a row's RewardGroup has a matching Group2Ids
        /// key.
        /// </summary>
        public CActvScoreGuidInternalReward(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = 0;
            var __configs = new System.Collections.Generic.Dictionary<int, CActvScoreGuidInternalRewardCfg>();
            var __Group2Ids = new System.Collections.Generic.Dictionary<int, CListInt32InnerMessage>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            switch (tag)
            {
                case 8:
                    CfgCount = reader.ReadInt32();
                    // Only Configs is presized; Group2Ids always starts at the default capacity.
                    if (CfgCount > 0 && __configs.Count == 0)
                        __configs = new System.Collections.Generic.Dictionary<int, CActvScoreGuidInternalRewardCfg>(CfgCount);
                    break;
                case 18:
                    if (reader.ReadMessageStart())
                    {
                        var __key = 0;
                        CActvScoreGuidInternalRewardCfg __config = null;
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
                                    __config = new CActvScoreGuidInternalRewardCfg(reader);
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
                    if (reader.ReadMessageStart())
                    {
                        var __key = 0;
                        CListInt32InnerMessage __config = null;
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
                                    __config = new CListInt32InnerMessage(reader);
                                    reader.ReadMessageEnd();
                                }
                                break;
                            default:
                                reader.SkipLastField();
                                break;
                        }
                        // A repeated group key makes Add throw, and an entry without field 2 maps
                        // its group to null.
                        __Group2Ids.Add(__key, __config);
                        reader.ReadMessageEnd();
                    }
                    break;
                default:
                    reader.SkipLastField();
                    break;
            }
            Configs = __configs;
            Group2Ids = __Group2Ids;
        }

        #endregion

        /// <summary>
        /// Cached separately from the first table, so reloading one does not reload the other.
        /// </summary>
        public static CActvScoreGuidInternalReward Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        public static CActvScoreGuidInternalRewardCfg I(int typeID)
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
    /// Reward row with five ints at tags 8, 16, 24, 32 and 40 (fields 1 to 5 as varints); each one
    /// stays 0 if its field is absent.
    /// </summary>
    public sealed class CActvScoreGuidInternalRewardCfg : ICfgProtoBase
    {
        /// <summary> ID </summary>
        public int ID { get; }
        /// <summary> 奖励组 -> CListInt32InnerMessage </summary>
        public int RewardGroup { get; }
        /// <summary> 积分条件 </summary>
        public int ScoreCondition { get; }
        /// <summary> 个人贡献条件, 发送集合+积分全部满足 </summary>
        public int PersonalConditon { get; }
        /// <summary> 奖励 </summary>
        public int Reward { get; }

        #region Generate Code

        public CActvScoreGuidInternalRewardCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            ID = 0;
            RewardGroup = 0;
            ScoreCondition = 0;
            PersonalConditon = 0;
            Reward = 0;
            {
                uint tag;
                while ((tag = reader.ReadTag()) != 0)
                switch (tag)
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 16:
                        RewardGroup = reader.ReadInt32();
                        break;
                    case 24:
                        ScoreCondition = reader.ReadInt32();
                        break;
                    case 32:
                        PersonalConditon = reader.ReadInt32();
                        break;
                    case 40:
                        Reward = reader.ReadInt32();
                        break;

                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        #endregion
    }
}

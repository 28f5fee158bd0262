/*
 * Loads a config table whose rows hold an ID, a score group and two int lists, all parsed from a
 * protobuf-encoded stream. The table constructor reads an optional row count (field 1) and
 * repeated entries (field 2), each wrapping a key and a nested row that the row constructor
 * decodes from the same reader. Static members create a single cached instance from the asset path
 * on first use and answer key lookups against it, and Reload replaces that instance.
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
    /// 联盟积分
    /// </summary>
    public sealed class CActvScoreGuild : ConfigBase<CActvScoreGuild, CActvScoreGuildCfg, int>, IConfig<CActvScoreGuildCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvScoreGuild.bytes";
        public const string FileName = "ActvScoreGuild.bytes";

        private static CActvScoreGuild sInstance;

        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CActvScoreGuildCfg> Configs { get; }

        #region Generate Code

        /// <summary>
        /// Loops until ReadTag returns 0; tags other than 8 and 18 are skipped, so unknown fields
        /// do not break the load.
        /// </summary>
        public CActvScoreGuild(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = 0;
            var __configs = new System.Collections.Generic.Dictionary<int, CActvScoreGuildCfg>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            switch (tag)
            {
                case 8:
                    CfgCount = reader.ReadInt32();
                    // Presizes only while no entry is in yet, so a count read late cannot discard
                    // entries already added; a count of zero or below keeps the default capacity.
                    if (CfgCount > 0 && __configs.Count == 0)
                        __configs = new System.Collections.Generic.Dictionary<int, CActvScoreGuildCfg>(CfgCount);
                    break;
                case 18:
                    if (reader.ReadMessageStart())
                    {
                        // A missing key leaves 0 and a missing row leaves null, and Add throws on
                        // a duplicate key, which ends the load.
                        var __key = 0;
                        CActvScoreGuildCfg __config = null;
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
                                    __config = new CActvScoreGuildCfg(reader);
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
        /// The first read of Instance, I, Count or ContainsKey triggers CreateInstance; later reads
        /// reuse the cached object.
        /// </summary>
        public static CActvScoreGuild Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        /// <summary>
        /// Null for an unknown typeID, and also for a key whose entry carried no row.
        /// </summary>
        public static CActvScoreGuildCfg I(int typeID)
        {
            return Instance.Configs.TryGetValue(typeID, out var config) ? config : null;
        }
        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }
        /// <summary>
        /// Replaces the cached instance; references taken earlier stay on the old data.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }
    public sealed class CActvScoreGuildCfg : ICfgProtoBase
    {
        /// <summary> ID </summary>
        public int ID { get; }
        /// <summary> 积分组：多组分数累加 </summary>
        public int ScoreGroup { get; }
        /// <summary> 个人积分任务 </summary>
        public IReadOnlyList<int> PersonalTaskID { get; }
        /// <summary> 公会积分任务 </summary>
        public IReadOnlyList<int> GuildTaskID { get; }

        #region Generate Code

        public CActvScoreGuildCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            ID = 0;
            ScoreGroup = 0;
            // Both pooled list handles are disposed at the end of the constructor, so
            // PersonalTaskID and GuildTaskID take their values with ToArray before that.
            using var __list_PersonalTaskID = GameCommon.Pool.ListPool<int>.Get(out var __reader_PersonalTaskID);
            using var __list_GuildTaskID = GameCommon.Pool.ListPool<int>.Get(out var __reader_GuildTaskID);
            {
                uint tag;
                while ((tag = reader.ReadTag()) != 0)
                switch (tag)
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 16:
                        ScoreGroup = reader.ReadInt32();
                        break;
                    // Tag 26 (field 3) and tag 34 (field 4, 4 << 3 | 2) are packed int32 runs read
                    // until ReachedLimit; a second run with the same tag keeps appending to the
                    // same list.
                    case 26:
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                            	var __value = reader.ReadInt32();
                            	__reader_PersonalTaskID.Add(__value);
                            }
                            reader.ReadMessageEnd();
                        }
                        break;
                    case 34:
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                            	var __value = reader.ReadInt32();
                            	__reader_GuildTaskID.Add(__value);
                            }
                            reader.ReadMessageEnd();
                        }
                        break;

                    default:
                        reader.SkipLastField();
                        break;
                }
                // A list whose field never appears becomes an empty array rather than null.
                PersonalTaskID = __reader_PersonalTaskID.ToArray();
                GuildTaskID = __reader_GuildTaskID.ToArray();
            }
        }
        #endregion
    }
}

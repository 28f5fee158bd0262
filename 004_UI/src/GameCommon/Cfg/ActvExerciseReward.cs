/*
 * Reads a protobuf-encoded config table into two int-keyed maps, one of CActvExerciseRewardCfg
 * rows and one of CListInt32InnerMessage int lists, and exposes them through a lazily loaded
 * static instance. The outer constructor handles the count (field 1), row entries (field 2) and
 * list entries (field 3); each entry is a nested message with key in field 1 and value in field 2.
 * Rows hold two int ids, a pair of 64-bit bounds and a reward id. Static lookups force the first
 * load, and Reload rebuilds both maps together.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using GARBEZO.Google.Protobuf;
using pb = GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg {
	public sealed class CActvExerciseReward : ConfigBase<CActvExerciseReward, CActvExerciseRewardCfg, int>, IConfig<CActvExerciseRewardCfg, int> {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvExerciseReward.bytes";
        public const string FileName = "ActvExerciseReward.bytes";

        private static CActvExerciseReward sInstance = null;

        public       int                                     CfgCount     { get; }
        public       IReadOnlyDictionary<int, CActvExerciseRewardCfg> Configs      { get; }
        /// <summary>
        /// Filled only from field 3 of the stream; it is not computed from the rows' Group values
        /// here.
        /// </summary>
        public       IReadOnlyDictionary<int, CListInt32InnerMessage>   GroupIndexIds { get; }

        /// <summary>
        /// Stops when ReadTag returns 0; tags 8, 18 and 26 are fields 1, 2 and 3 under tag = field
        /// * 8 + wire type.
        /// </summary>
        public CActvExerciseReward(CodedInputStream reader)
        {
            CfgCount   = 0;
            Dictionary<int, CActvExerciseRewardCfg> configs     = new Dictionary<int, CActvExerciseRewardCfg>();
            Dictionary<int, CListInt32InnerMessage>   groupIndexIds = new Dictionary<int, CListInt32InnerMessage>();
            while (reader.ReadTag() is var tag && tag != 0) {
                switch (tag) {
                    case 8: {
                        CfgCount = reader.ReadInt32();
                        // Presizing happens only before the first entry and only for a positive
                        // count.
                        if (CfgCount > 0 && configs.Count == 0) {
                            configs = new Dictionary<int, CActvExerciseRewardCfg>(CfgCount);
                        }
                        break;
                    }
                    case 18: {
                        if (reader.ReadMessageStart()) {
                            // Entries lacking a key land under 0; entries lacking a value store
                            // null.
                            int    configs_key   = 0;
                            CActvExerciseRewardCfg configs_value = null;
                            while (reader.ReadTag() is var tag2 && tag2 != 0) {
                                switch (tag2) {
                                    case 8: {
                                        configs_key = reader.ReadInt32();
                                        break;
                                    }
                                    case 18: {
                                        if (reader.ReadMessageStart()) {
                                            configs_value = new CActvExerciseRewardCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    }
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Add throws on a repeated key, so duplicate rows abort the load.
                            configs.Add(configs_key, configs_value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 26: {
                        if (reader.ReadMessageStart()) {
                            // Same entry layout as the rows map: key in field 1, list message in
                            // field 2.
                            int    groupIndexIds_key   = 0;
                            CListInt32InnerMessage groupIndexIds_value = null;
                            while (reader.ReadTag() is var tag2 && tag2 != 0) {
                                switch (tag2) {
                                    case 8: {
                                        groupIndexIds_key = reader.ReadInt32();
                                        break;
                                    }
                                    case 18: {
                                        if (reader.ReadMessageStart()) {
                                            groupIndexIds_value = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    }
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Duplicate keys here throw as well.
                            groupIndexIds.Add(groupIndexIds_key, groupIndexIds_value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            Configs      = configs;
            GroupIndexIds = groupIndexIds;
        }

        /// <summary>
        /// Created on first use, reused until Reload assigns a new table.
        /// </summary>
        public static CActvExerciseReward Instance => sInstance ??= CreateInstance(AssetPath);

        /// <summary>
        /// Null means no row with that id.
        /// </summary>
        public static CActvExerciseRewardCfg I(int typeID) {
            return Instance.Configs.TryGetValue(typeID, out var result) ? result : null;
        }

        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID) {
            return Instance.Configs.ContainsKey(typeID);
        }

        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }
    /// <summary>
    /// One reward row; absent fields stay 0.
    /// </summary>
    public sealed class CActvExerciseRewardCfg : ICfgProtoBase {
        public int  ID        { get; }
        public int  Group     { get; }
        public long DamageMin { get; }   //伤害范围下限
        public long DamageMax { get; }   //伤害范围上限
        public int  Reward    { get; }   //奖励

        /// <summary>
        /// Tags 8, 16 and 40 read int32 fields 1, 2 and 5; tags 24 and 32 read int64 fields 3 and
        /// 4.
        /// </summary>
        public CActvExerciseRewardCfg(CodedInputStream reader)
        {
            ID        = 0;
            Group     = 0;
            DamageMin = 0L;
            DamageMax = 0L;
            Reward    = 0;
            while (reader.ReadTag() is var tag && tag != 0) {
                switch (tag) {
                    case 8: {
                        ID = reader.ReadInt32();
                        break;
                    }
                    case 16: {
                        Group = reader.ReadInt32();
                        break;
                    }
                    case 24: {
                        // ReadInt64 keeps the full 64-bit range, so bounds beyond int.MaxValue
                        // survive; no check ties DamageMin to DamageMax.
                        DamageMin = reader.ReadInt64();
                        break;
                    }
                    case 32: {
                        DamageMax = reader.ReadInt64();
                        break;
                    }
                    case 40: {
                        Reward = reader.ReadInt32();
                        break;
                    }
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
    }
}

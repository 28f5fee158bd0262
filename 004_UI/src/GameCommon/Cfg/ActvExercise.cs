/*
 * Loads a protobuf-encoded config table into an int-keyed dictionary of CActvExerciseCfg rows
 * behind a lazily created static instance. The outer constructor reads an optional count (field 1)
 * and map entries (field 2), each holding a key and a nested row message that the CActvExerciseCfg
 * constructor parses. Rows carry scalar ints plus two packed int lists, which are gathered in
 * pooled lists and copied to arrays. Static I, Count and ContainsKey go through Instance, so each
 * can trigger the first load, and Reload replaces the whole table.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using GARBEZO.Google.Protobuf;
using pb = GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg {
	/// <summary>
	/// Owns the parsed table; only Configs is kept, and unknown top-level fields are skipped.
	/// </summary>
	public sealed class CActvExercise : ConfigBase<CActvExercise, CActvExerciseCfg, int>, IConfig<CActvExerciseCfg, int> {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvExercise.bytes";
        public const string FileName = "ActvExercise.bytes";

        private static CActvExercise sInstance = null;

        public       int                                     CfgCount { get; }
        public       IReadOnlyDictionary<int, CActvExerciseCfg> Configs  { get; }

        /// <summary>
        /// Loops until ReadTag returns 0 at the end of the input; tag 8 is field 1 as a varint, tag
        /// 18 is field 2 as length-delimited data.
        /// </summary>
        public CActvExercise(CodedInputStream reader)
        {
            CfgCount         = 0;
            Dictionary<int, CActvExerciseCfg> configs = new Dictionary<int, CActvExerciseCfg>();
            while (reader.ReadTag() is var tag && tag != 0) {
                switch (tag) {
                    case 8: {
                        CfgCount = reader.ReadInt32();
                        // Capacity comes from the count only when it precedes every entry; later
                        // or non-positive counts leave the existing dictionary in place.
                        if (CfgCount > 0 && configs.Count == 0) {
                            configs = new Dictionary<int, CActvExerciseCfg>(CfgCount);
                        }
                        break;
                    }
                    case 18: {
                        if (reader.ReadMessageStart()) {
                            // Missing key or value fields leave key 0 or a null row, and both are
                            // still added.
                            int    configs_key   = 0;
                            CActvExerciseCfg configs_value = null;
                            while (reader.ReadTag() is var tag2 && tag2 != 0) {
                                switch (tag2) {
                                    case 8: {
                                        configs_key = reader.ReadInt32();
                                        break;
                                    }
                                    case 18: {
                                        if (reader.ReadMessageStart()) {
                                            configs_value = new CActvExerciseCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    }
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // A duplicate key makes Dictionary.Add throw, ending the load.
                            configs.Add(configs_key, configs_value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            Configs = configs;
        }

        /// <summary>
        /// The first access builds the table through CreateInstance; later accesses reuse it until
        /// Reload.
        /// </summary>
        public static CActvExercise Instance => sInstance ??= CreateInstance(AssetPath);

        /// <summary>
        /// Yields null, not an exception, for an id that has no row.
        /// </summary>
        public static CActvExerciseCfg I(int typeID) {
            return Instance.Configs.TryGetValue(typeID, out var result) ? result : null;
        }

        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID) {
            return Instance.Configs.ContainsKey(typeID);
        }

        /// <summary>
        /// Rebuilds from the same asset path; rows fetched earlier remain the old objects.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }
    /// <summary>
    /// One exercise row; every scalar defaults to 0 and both lists default to empty arrays when
    /// their fields are absent.
    /// </summary>
    public sealed class CActvExerciseCfg : ICfgProtoBase {
        public int                ID                      { get; }
        public int                MonsterID               { get; }
        public int                Buff                    { get; }
        public int                BuffValue               { get; }
        public int                Group                   { get; }
        public int                SoldierType             { get; }
        public int                HeroID                  { get; }
        public int                StarValue               { get; }
        public int                ActvSettlementType      { get; }
        public IReadOnlyList<int> SkillContentID          { get; }
        public IReadOnlyList<int> SpecialSkillContentID   { get; }   //技能助阵
        public int                RoundNum                { get; }

        public CActvExerciseCfg(CodedInputStream reader)
        {
            ID                    = 0;
            MonsterID             = 0;
            Buff                  = 0;
            BuffValue             = 0;
            Group                 = 0;
            SoldierType           = 0;
            HeroID                = 0;
            StarValue             = 0;
            ActvSettlementType    = 0;
            // Both list scopes end when the constructor returns, so the lists are copied with
            // ToArray before that.
            using var skillContentIDScope = GameCommon.Pool.ListPool<int>.Get(out var tmpSkillContentID);
            using var specialSkillContentIDScope = GameCommon.Pool.ListPool<int>.Get(out var tmpSpecialSkillContentID);
            RoundNum = 0;
            while (reader.ReadTag() is var tag && tag != 0) {
                switch (tag) {
                    case 8: {
                        ID = reader.ReadInt32();
                        break;
                    }
                    case 16: {
                        MonsterID = reader.ReadInt32();
                        break;
                    }
                    case 24: {
                        Buff = reader.ReadInt32();
                        break;
                    }
                    case 32: {
                        BuffValue = reader.ReadInt32();
                        break;
                    }
                    case 40: {
                        Group = reader.ReadInt32();
                        break;
                    }
                    case 48: {
                        SoldierType = reader.ReadInt32();
                        break;
                    }
                    case 56: {
                        HeroID = reader.ReadInt32();
                        break;
                    }
                    case 64: {
                        StarValue = reader.ReadInt32();
                        break;
                    }
                    case 72: {
                        ActvSettlementType = reader.ReadInt32();
                        break;
                    }
                    // Tag 82 is field 10 in packed form, read until the block limit; the same
                    // field written as single varints would carry tag 80 and be skipped by
                    // default.
                    case 82: {
                        if (reader.ReadMessageStart()) {
                            while (!reader.ReachedLimit) {
                                var value = reader.ReadInt32();
                                tmpSkillContentID.Add(value);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    // Tag 90 is field 11, packed, read the same way into the second list.
                    case 90: {
                        if (reader.ReadMessageStart()) {
                            while (!reader.ReachedLimit) {
                                var value = reader.ReadInt32();
                                tmpSpecialSkillContentID.Add(value);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    // Tag 96 is field 12 as a varint.
                    case 96: {
                        RoundNum = reader.ReadInt32();
                        break;
                    }
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            // Copies to arrays so the exposed lists are fixed-size and separate from the pooled
            // buffers.
            SkillContentID = tmpSkillContentID.ToArray();
            SpecialSkillContentID = tmpSpecialSkillContentID.ToArray();
        }

        private string mObtainTips = null;

        /// <summary>
        /// Cached lookup of an interned key such as "TXT_ActvExercise_ObtainTips_3" for ID 3; the
        /// cache holds only non-null results.
        /// </summary>
        public string ObtainTips => mObtainTips ??= CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_ActvExercise_ObtainTips_{ID}"));
    }
}

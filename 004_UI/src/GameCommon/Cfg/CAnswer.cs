/*
 * Loads four config tables from protobuf-encoded bytes into read-only dictionaries keyed by int
 * ID. Each table class reads its stream as a message whose field 1 is a map. It builds one row
 * object per map entry through that row type's own constructor. The finished dictionary is exposed
 * through a lazily created static Instance and static lookup helpers. Row classes read their
 * scalar fields with the same tag loop, keeping defaults for fields the stream leaves out; the
 * table classes differ only in row type and asset path.
 */
#nullable enable
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    /// <summary>
    /// Table of CAnswerCfg rows keyed by the map key read from the stream, not by the row's own ID
    /// field, so the two can differ if the data disagrees.
    /// </summary>
    public sealed class CAnswer : ConfigBase<CAnswer, CAnswerCfg, int>, IConfig<CAnswerCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/Answer.bytes";
        public const string FileName = "Answer.bytes";
        /// <summary>
        /// Cached table: null until Instance is first read, then replaced as a whole by Reload.
        /// </summary>
        private static CAnswer? sInstance;

        public IReadOnlyDictionary<int, CAnswerCfg> Configs { get; }

        /// <summary>
        /// Parses the whole table. A protobuf tag packs field number and wire type as (field
        /// &lt;&lt; 3) | type, so tag 10 is field 1 with length-delimited type 2, which is the map.
        /// Any other tag is skipped, so unknown fields do not stop the load. ReadTag returning 0
        /// ends the loop at the end of the stream.
        /// </summary>
        public CAnswer(CodedInputStream reader)
        {
            var tmpConfigs = new Dictionary<int, CAnswerCfg>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                    {
                        // Runs once per map entry with a reader over that entry. Tag 8 is field 1
                        // as a varint (the key) and tag 18 is field 2 length-delimited (the row
                        // message).
                        reader.ReadMapItor(mapr =>
                        {
                            var key = default(int);
                            var val = default(CAnswerCfg);
                            uint tag;
                            while ((tag = mapr.ReadTag()) != 0)
                            {
                                switch (tag)
                                {
                                    case 8:
                                        key = mapr.ReadInt32();
                                        break;
                                    case 18:
                                        mapr.ReadMessage(mapmstr => { val = new CAnswerCfg(mapmstr); });
                                        break;
                                    default:
                                        mapr.SkipLastField();
                                        break;
                                }
                            }

                            // An entry without a key field is added under key 0, and one without a
                            // value field stores null. A key seen twice makes Dictionary.Add throw
                            // ArgumentException.
                            tmpConfigs.Add(key, val!);
                        });
                        break;
                    }
                    default:
                        reader.SkipLastField();
                        break;
                }
            }

            // The mutable dictionary is published only as IReadOnlyDictionary, once parsing has
            // finished.
            Configs = tmpConfigs;
        }

        /// <summary>
        /// Created from AssetPath on first access and reused after that; CreateInstance comes from
        /// ConfigBase.
        /// </summary>
        public static CAnswer Instance => sInstance ??= CreateInstance(AssetPath);

        /// <summary>
        /// Returns null for an unknown ID instead of throwing, so callers must null-check the
        /// result.
        /// </summary>
        public static CAnswerCfg? I(int typeID) => Instance.Configs.TryGetValue(typeID, out var v) ? v : null;

        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

        /// <summary>
        /// Swaps in a freshly parsed table. Code that kept a reference to the old Instance or its
        /// rows keeps seeing the old data.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }

    /// <summary>
    /// One row of the CAnswer table, parsed from a map entry's value message.
    /// </summary>
    public sealed class CAnswerCfg : ICfgProtoBase
    {
        /// <summary>
        /// Every field starts at 0, so a row whose stream omits a field reads 0. Tags 8, 16, 24 and
        /// 32 are fields 1 to 4 as varints; for example, 16 is (2 &lt;&lt; 3) | 0. Any other tag is
        /// skipped.
        /// </summary>
        public CAnswerCfg(CodedInputStream reader)
        {
            ID = 0;
            TimeController = 0;
            Group = 0;
            npcID = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 16:
                        TimeController = reader.ReadInt32();
                        break;
                    case 24:
                        Group = reader.ReadInt32();
                        break;
                    case 32:
                        npcID = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public int ID { get; }
        public int TimeController { get; }
        public int Group { get; }
        public int npcID { get; }
    }

    /// <summary>
    /// Question table, loaded and accessed the same way as CAnswer but holding CAnswerQuestionCfg
    /// rows.
    /// </summary>
    public sealed class CAnswerQuestion : ConfigBase<CAnswerQuestion, CAnswerQuestionCfg, int>, IConfig<CAnswerQuestionCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/AnswerQuestion.bytes";
        public const string FileName = "AnswerQuestion.bytes";
        private static CAnswerQuestion? sInstance;

        public IReadOnlyDictionary<int, CAnswerQuestionCfg> Configs { get; }

        /// <summary>
        /// Same map parse as CAnswer: tag 10 is the map, and inside each entry tags 8 and 18 are
        /// the key and the row.
        /// </summary>
        public CAnswerQuestion(CodedInputStream reader)
        {
            var tmpConfigs = new Dictionary<int, CAnswerQuestionCfg>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                    {
                        reader.ReadMapItor(mapr =>
                        {
                            var key = default(int);
                            var val = default(CAnswerQuestionCfg);
                            uint tag;
                            while ((tag = mapr.ReadTag()) != 0)
                            {
                                switch (tag)
                                {
                                    case 8:
                                        key = mapr.ReadInt32();
                                        break;
                                    case 18:
                                        mapr.ReadMessage(mapmstr => { val = new CAnswerQuestionCfg(mapmstr); });
                                        break;
                                    default:
                                        mapr.SkipLastField();
                                        break;
                                }
                            }

                            // The same entry rules apply here: a missing key gives 0, a missing
                            // value stores null, and a duplicate key throws.
                            tmpConfigs.Add(key, val!);
                        });
                        break;
                    }
                    default:
                        reader.SkipLastField();
                        break;
                }
            }

            Configs = tmpConfigs;
        }

        public static CAnswerQuestion Instance => sInstance ??= CreateInstance(AssetPath);

        public static CAnswerQuestionCfg? I(int typeID) => Instance.Configs.TryGetValue(typeID, out var v) ? v : null;

        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }

    /// <summary>
    /// One question row with its text fields and a list of int group values.
    /// </summary>
    public sealed class CAnswerQuestionCfg : ICfgProtoBase
    {
        /// <summary>
        /// String fields start empty, so a missing field never leaves null. Tags 18, 26 and 34 are
        /// fields 2 to 4, length-delimited. Tag 42 is field 5 length-delimited, the packed form of
        /// the repeated int list.
        /// </summary>
        public CAnswerQuestionCfg(CodedInputStream reader)
        {
            ID = 0;
            Question = "";
            SelectValue = "";
            Answer = "";
            var tmpGroups = new List<int>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 18:
                        // string.Intern returns the pooled instance for equal text, so rows that
                        // repeat the same text share one string object.
                        Question = string.Intern(reader.ReadString());
                        break;
                    case 26:
                        SelectValue = string.Intern(reader.ReadString());
                        break;
                    case 34:
                        Answer = string.Intern(reader.ReadString());
                        break;
                    case 42:
                    {
                        // The callback runs once per packed element and appends in stream order.
                        // The list stays empty when field 5 is absent.
                        reader.ReadRepeated(listr =>
                        {
                            var val = listr.ReadInt32();
                            tmpGroups.Add(val);
                        });
                        break;
                    }
                    default:
                        reader.SkipLastField();
                        break;
                }
            }

            // Published as IReadOnlyList after the loop, so it only holds values read from this
            // row's stream.
            Groups = tmpGroups;
        }

        public int ID { get; }
        public string Question { get; } = "";
        public string SelectValue { get; } = "";
        public string Answer { get; } = "";
        public IReadOnlyList<int> Groups { get; }
    }

    /// <summary>
    /// Reward table, loaded and accessed the same way as CAnswer but holding CAnswerRewardCfg rows.
    /// </summary>
    public sealed class CAnswerReward : ConfigBase<CAnswerReward, CAnswerRewardCfg, int>, IConfig<CAnswerRewardCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/AnswerReward.bytes";
        public const string FileName = "AnswerReward.bytes";
        private static CAnswerReward? sInstance;

        public IReadOnlyDictionary<int, CAnswerRewardCfg> Configs { get; }

        public CAnswerReward(CodedInputStream reader)
        {
            var tmpConfigs = new Dictionary<int, CAnswerRewardCfg>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                    {
                        reader.ReadMapItor(mapr =>
                        {
                            var key = default(int);
                            var val = default(CAnswerRewardCfg);
                            uint tag;
                            while ((tag = mapr.ReadTag()) != 0)
                            {
                                switch (tag)
                                {
                                    case 8:
                                        key = mapr.ReadInt32();
                                        break;
                                    case 18:
                                        mapr.ReadMessage(mapmstr => { val = new CAnswerRewardCfg(mapmstr); });
                                        break;
                                    default:
                                        mapr.SkipLastField();
                                        break;
                                }
                            }

                            tmpConfigs.Add(key, val!);
                        });
                        break;
                    }
                    default:
                        reader.SkipLastField();
                        break;
                }
            }

            Configs = tmpConfigs;
        }

        public static CAnswerReward Instance => sInstance ??= CreateInstance(AssetPath);

        public static CAnswerRewardCfg? I(int typeID) => Instance.Configs.TryGetValue(typeID, out var v) ? v : null;

        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }

    public sealed class CAnswerRewardCfg : ICfgProtoBase
    {
        public CAnswerRewardCfg(CodedInputStream reader)
        {
            // Rank bounds, reward and ID fields default to 0. Tags 8 to 40, in steps of 8, are
            // fields 1 to 5 as varints.
            ID = 0;
            RankSlotBegin = 0;
            RankSlotEnd = 0;
            RewardID = 0;
            ActvAnswerID = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 16:
                        RankSlotBegin = reader.ReadInt32();
                        break;
                    case 24:
                        RankSlotEnd = reader.ReadInt32();
                        break;
                    case 32:
                        RewardID = reader.ReadInt32();
                        break;
                    case 40:
                        ActvAnswerID = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public int ID { get; }
        public int RankSlotBegin { get; }
        public int RankSlotEnd { get; }
        public int RewardID { get; }
        public int ActvAnswerID { get; }
    }

    /// <summary>
    /// Pack-task table with the same parse and access pattern; each row is built by CPackTaskCfg's
    /// constructor from the entry's message.
    /// </summary>
    public sealed class CPackTask : ConfigBase<CPackTask, CPackTaskCfg, int>, IConfig<CPackTaskCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/PackTask.bytes";
        public const string FileName = "PackTask.bytes";
        private static CPackTask? sInstance;

        public IReadOnlyDictionary<int, CPackTaskCfg> Configs { get; }

        public CPackTask(CodedInputStream reader)
        {
            var tmpConfigs = new Dictionary<int, CPackTaskCfg>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                    {
                        reader.ReadMapItor(mapr =>
                        {
                            var key = default(int);
                            var val = default(CPackTaskCfg);
                            uint tag;
                            while ((tag = mapr.ReadTag()) != 0)
                            {
                                switch (tag)
                                {
                                    case 8:
                                        key = mapr.ReadInt32();
                                        break;
                                    case 18:
                                        mapr.ReadMessage(mapmstr => { val = new CPackTaskCfg(mapmstr); });
                                        break;
                                    default:
                                        mapr.SkipLastField();
                                        break;
                                }
                            }

                            tmpConfigs.Add(key, val!);
                        });
                        break;
                    }
                    default:
                        reader.SkipLastField();
                        break;
                }
            }

            Configs = tmpConfigs;
        }

        public static CPackTask Instance => sInstance ??= CreateInstance(AssetPath);

        public static CPackTaskCfg? I(int typeID) => Instance.Configs.TryGetValue(typeID, out var v) ? v : null;

        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }
}

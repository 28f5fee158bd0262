/*
 * Loads the score-task group table from a protobuf message. Field 1 carries an optional entry
 * count, and field 2 carries repeated map entries, each holding an int key and an embedded
 * CActvScoreTaskGroupCfg. The entries are gathered into a dictionary that is exposed read-only as
 * Configs. A lazily created static instance, built via CreateInstance from AssetPath, backs the
 * static I, Count and ContainsKey lookups. Reload replaces that instance.
 */
using GARBEZO.Google.Protobuf;
using System.Collections.Generic;
namespace GameCommon.Cfg
{
    public sealed class CActvScoreTaskGroup : ConfigBase<CActvScoreTaskGroup, CActvScoreTaskGroupCfg, int>, IConfig<CActvScoreTaskGroupCfg, int>, ICfgBase, ICfgProtoBase
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvScoreTaskGroup.bytes";
        public const string FileName = "ActvScoreTaskGroup.bytes";
        public CActvScoreTaskGroup(CodedInputStream reader)
        {
            CfgCount = 0;
            Dictionary<int, CActvScoreTaskGroupCfg> cfg = new Dictionary<int, CActvScoreTaskGroupCfg>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // The count only sets capacity. It presizes the dictionary only when it is
                        // positive and no entry has been added yet. A zero or negative count, or
                        // one that arrives after the first entry, leaves the current dictionary as
                        // it is.
                        if (CfgCount > 0 && cfg.Count == 0)
                            cfg = new Dictionary<int, CActvScoreTaskGroupCfg>(CfgCount);
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            // An entry with no key tag is stored under 0, and an entry with no
                            // value tag is stored as null.
                            int key = 0;
                            CActvScoreTaskGroupCfg val = null;
                            
                            uint tag2;
                            while ((tag2 = reader.ReadTag()) != 0)
                            {
                                switch (tag2)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 18:
                                        // The row constructor consumes the nested message, reading
                                        // tags until ReadTag returns 0. ReadMessageEnd then closes
                                        // it, so the outer loop resumes at the next map-entry
                                        // field.
                                        if (reader.ReadMessageStart())
                                        {
                                            val = new CActvScoreTaskGroupCfg(reader);
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Dictionary.Add throws on a repeated key, so duplicate IDs make the
                            // load fail rather than letting a later row overwrite an earlier one.
                            cfg.Add(key, val);
                            reader.ReadMessageEnd();
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            Configs = cfg;
        }

        static CActvScoreTaskGroup sInstance;

        /// <summary>
        /// The instance is created on first access and then reused. After Reload, code that still
        /// holds the old instance keeps reading the old data.
        /// </summary>
        public static CActvScoreTaskGroup Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        
        /// <summary>
        /// An unknown ID returns null instead of throwing, so callers must check the result.
        /// </summary>
        public static CActvScoreTaskGroupCfg I(int typeID)
        {
            if (Instance.Configs.TryGetValue(typeID,out CActvScoreTaskGroupCfg data))
                return data;
            return null;
        }

        public int CfgCount { get; }

        public System.Collections.Generic.IReadOnlyDictionary<int, CActvScoreTaskGroupCfg> Configs { get; }

        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

        public static void Reload() => sInstance = CreateInstance(AssetPath);
    }
}

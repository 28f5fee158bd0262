/*
 * Parses the function-unlock task table into a dictionary of CFunctionUnlockTaskCfg keyed by ID,
 * and shares it through a lazily created instance. The constructor reads field 1 as a capacity
 * hint. Each field 2 is read as one map entry whose key and config come from the entry's own
 * fields 1 and 2; any other field is skipped. Static lookups go through Instance, and Reload
 * replaces it with a newly created object.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    public sealed class CFunctionUnlockTask : ConfigBase<CFunctionUnlockTask, CFunctionUnlockTaskCfg, int>, IConfig<CFunctionUnlockTaskCfg, int>
    {
        public int CfgCount { get; }
        public const string AssetPath = "Assets/Res/Config/ProtoGen/FunctionUnlockTask.bytes";
        public const string FileName = "FunctionUnlockTask.bytes";

        public IReadOnlyDictionary<int, CFunctionUnlockTaskCfg> Configs { get; }

        public CFunctionUnlockTask(CodedInputStream reader)
        {
            CfgCount = 0;
            var tmp_Configs = new Dictionary<int, CFunctionUnlockTaskCfg>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8: //CfgCount
                        CfgCount = reader.ReadInt32();
                        // Presizing is skipped once entries exist, so a late count field cannot
                        // discard entries already parsed. For example, a count of 25 read first
                        // yields capacity 25.
                        if (CfgCount > 0 && tmp_Configs.Count == 0)
                        {
                            tmp_Configs = new Dictionary<int, CFunctionUnlockTaskCfg>(CfgCount);
                        }
                        break;
                    case 18: //Configs
                        if (reader.ReadMessageStart())
                        {
                            int tmp_keyConfigs = 0;
                            CFunctionUnlockTaskCfg tmp_valConfigs = null;
                            // The entry loop ends when ReadTag yields 0 at the entry boundary.
                            // Unknown entry fields are skipped.
                            while ((tag = reader.ReadTag()) != 0)
                            {
                                switch (tag)
                                {
                                    case 8: //ID
                                        tmp_keyConfigs = reader.ReadInt32();
                                        break;
                                    case 18: //Cfg
                                        if (reader.ReadMessageStart())
                                        {
                                            tmp_valConfigs = new CFunctionUnlockTaskCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // A repeated ID makes Dictionary.Add throw, failing the whole load. An
                            // entry lacking its key is stored under 0, and one lacking its config
                            // stores null.
                            tmp_Configs.Add(tmp_keyConfigs, tmp_valConfigs);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            Configs = tmp_Configs;
        }

        private static CFunctionUnlockTask sInstance;
        public static CFunctionUnlockTask Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        /// <summary>
        /// Returns null for an unknown typeID rather than throwing.
        /// </summary>
        public static CFunctionUnlockTaskCfg I(int typeID)
        {
            return Instance.Configs.TryGetValue(typeID, out var Cfg) ? Cfg : null;
        }
        /// <summary>
        /// Counts the entries actually parsed, not CfgCount.
        /// </summary>
        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }
        /// <summary>
        /// References obtained from the old instance stay usable but do not see the reloaded data.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }
}

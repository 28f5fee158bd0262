/*
 * Loads the light condition group table. Besides the row count and the
 * ID-to-CLightConditionGroupCfg map, the stream carries a second map, Group2ItemIds, from an
 * integer to a CListInt32InnerMessage. Both maps are filled in one pass of the tag loop, in
 * whatever order their entries appear, and are exposed read-only once parsing ends. Instance
 * lazily creates the shared object from AssetPath through CreateInstance. I, Count and ContainsKey
 * look only at Configs, so Group2ItemIds is reached through Instance.
 */
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg {
    public sealed class CLightConditionGroup : ConfigBase<CLightConditionGroup, CLightConditionGroupCfg, int>, IConfig<CLightConditionGroupCfg, int>{
        public const string AssetPath = "Assets/Res/Config/ProtoGen/LightConditionGroup.bytes";
        public const string FileName = "LightConditionGroup.bytes";
        private static CLightConditionGroup sInstance = null;

        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CLightConditionGroupCfg> Configs { get; }
        /// <summary>
        /// Read from field 3 (tag 26) exactly as stored; it is not built from Configs.
        /// </summary>
        public IReadOnlyDictionary<int, CListInt32InnerMessage> Group2ItemIds { get; }

        public CLightConditionGroup(CodedInputStream reader) {
            CfgCount = 0;
            Dictionary<int, CLightConditionGroupCfg> _Configs_tmp = new Dictionary<int, CLightConditionGroupCfg>();
            Dictionary<int, CListInt32InnerMessage> _Group2ItemIds_tmp = new Dictionary<int, CListInt32InnerMessage>();
            uint mTag;
            // Tags 8, 18 and 26 are fields 1 to 3; any other tag is skipped.
            while ((mTag = reader.ReadTag()) != 0) {
                switch (mTag) {
                    default:
                        reader.SkipLastField();
                        break;
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // Pre-sizes Configs only; Group2ItemIds always starts with the default
                        // capacity.
                        if (CfgCount > 0 && _Configs_tmp.Count == 0) {
                            _Configs_tmp = new Dictionary<int, CLightConditionGroupCfg>(CfgCount);
                        }
                        break;
                    case 18: {
                        if (reader.ReadMessageStart()) {
                            int mConfigsKey = 0;
                            CLightConditionGroupCfg mConfigsValue = null;
                            uint ConfigsTag;
                            while ((ConfigsTag = reader.ReadTag()) != 0) {
                                switch (ConfigsTag) {
                                    default:
                                    reader.SkipLastField();
                                    break;
                                    case 8: {
                                        mConfigsKey = reader.ReadInt32();
                                        break;
                                    }
                                    case 18: {
                                        if (reader.ReadMessageStart()) {
                                            mConfigsValue = new CLightConditionGroupCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    }
                                }
                            }
                            // A duplicate ID throws here, and an entry without a row stores null.
                            _Configs_tmp.Add(mConfigsKey, mConfigsValue);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    // Same entry layout as Configs: the key is in field 1 and the nested value
                    // message in field 2 (tag 18). The value object parses its own fields between
                    // the start and end of that message.
                    case 26: {
                        if (reader.ReadMessageStart()) {
                            int Group2ItemIdskey = 0;
                            CListInt32InnerMessage Group2ItemIdsvalue = null;
                            uint Group2ItemIdsTag;
                            while ((Group2ItemIdsTag = reader.ReadTag()) != 0) {
                                switch (Group2ItemIdsTag) {
                                    default:
                                    reader.SkipLastField();
                                    break;
                                    case 8: {
                                        Group2ItemIdskey = reader.ReadInt32();
                                        break;
                                    }
                                    case 18: {
                                        if (reader.ReadMessageStart()) {
                                            Group2ItemIdsvalue = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    }
                                }
                            }
                            // An absent key stores under 0 and an absent value stores null. A
                            // repeated key throws ArgumentException, so keys must be unique in
                            // this map as well as in Configs.
                            _Group2ItemIds_tmp.Add(Group2ItemIdskey, Group2ItemIdsvalue);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                }
            }
            Configs = _Configs_tmp;
            Group2ItemIds = _Group2ItemIds_tmp;
        }
        
        public static CLightConditionGroup Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// Returns null for an unknown ID.
        /// </summary>
        public static CLightConditionGroupCfg I(int typeID) => Instance.Configs.TryGetValue(typeID, out var result) ? result : null;
 
        /// <summary>
        /// Counts Configs entries only, not Group2ItemIds.
        /// </summary>
        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);
        
        /// <summary>
        /// Reloads both maps together, since they live on one instance.
        /// </summary>
        public static void Reload() => sInstance = CreateInstance(AssetPath);
    }
}

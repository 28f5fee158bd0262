/*
 * Loads the KVK template table from a protobuf stream into an ID-keyed dictionary of
 * CKvkTemplateCfg rows and serves it through a lazily created static instance. The constructor
 * reads a count and the map entries. Instance calls CreateInstance with AssetPath the first time
 * any static accessor needs it. Reload swaps in a new instance.
 */
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg {
    public sealed class CKvkTemplate : ConfigBase<CKvkTemplate, CKvkTemplateCfg, int>, IConfig<CKvkTemplateCfg, int>{
        public const string AssetPath = "Assets/Res/Config/ProtoGen/KvkTemplate.bytes";
        public const string FileName = "KvkTemplate.bytes";
        private static CKvkTemplate sInstance = null;

        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CKvkTemplateCfg> Configs { get; }

        public CKvkTemplate(CodedInputStream reader) {
            CfgCount = 0;
            Dictionary<int, CKvkTemplateCfg> _Configs_tmp = new Dictionary<int, CKvkTemplateCfg>();
            uint mTag;
            while ((mTag = reader.ReadTag()) != 0) {
                switch (mTag) {
                    default:
                        reader.SkipLastField();
                        break;
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // Used only to pre-size. A count arriving after entries leaves the
                        // existing dictionary untouched, so nothing already read is lost.
                        if (CfgCount > 0 && _Configs_tmp.Count == 0) {
                            _Configs_tmp = new Dictionary<int, CKvkTemplateCfg>(CfgCount);
                        }
                        break;
                    case 18: {
                        if (reader.ReadMessageStart()) {
                            int mConfigsKey = 0;
                            CKvkTemplateCfg mConfigsValue = null;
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
                                        // The row bytes are nested inside the map entry, so the
                                        // row constructor runs between the start and end of that
                                        // inner message.
                                        if (reader.ReadMessageStart()) {
                                            mConfigsValue = new CKvkTemplateCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    }
                                }
                            }
                            // An absent key gives 0 and an absent row gives null. A repeated key
                            // throws from Dictionary.Add and aborts loading.
                            _Configs_tmp.Add(mConfigsKey, mConfigsValue);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                }
            }
            Configs = _Configs_tmp;
        }
        
        public static CKvkTemplate Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// Returns null rather than throwing for an unknown ID. ContainsKey is true even for an ID
        /// stored with a null row.
        /// </summary>
        public static CKvkTemplateCfg I(int typeID) => Instance.Configs.TryGetValue(typeID, out var result) ? result : null;
 
        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);
        
        /// <summary>
        /// Earlier references to rows keep pointing at the old data.
        /// </summary>
        public static void Reload() => sInstance = CreateInstance(AssetPath);
    }
}

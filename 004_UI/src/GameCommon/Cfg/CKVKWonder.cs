/*
 * Loads the wonder table and keeps it in a read-only dictionary behind a lazily created static
 * instance. The protobuf message holds a row count and a map from ID to CKVKWonderCfg. The
 * constructor does all the parsing. Instance calls CreateInstance with AssetPath on first access,
 * and I, Count and ContainsKey read from that shared instance. Reload replaces it.
 */
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg {
    public sealed class CKVKWonder : ConfigBase<CKVKWonder, CKVKWonderCfg, int>, IConfig<CKVKWonderCfg, int>{
        public const string AssetPath = "Assets/Res/Config/ProtoGen/KVKWonder.bytes";
        public const string FileName = "KVKWonder.bytes";
        private static CKVKWonder sInstance = null;

        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CKVKWonderCfg> Configs { get; }

        public CKVKWonder(CodedInputStream reader) {
            CfgCount = 0;
            Dictionary<int, CKVKWonderCfg> _Configs_tmp = new Dictionary<int, CKVKWonderCfg>();
            uint mTag;
            while ((mTag = reader.ReadTag()) != 0) {
                switch (mTag) {
                    default:
                        reader.SkipLastField();
                        break;
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // The count is only a capacity hint. If map entries were read before the
                        // count, the filled dictionary is kept rather than replaced.
                        if (CfgCount > 0 && _Configs_tmp.Count == 0) {
                            _Configs_tmp = new Dictionary<int, CKVKWonderCfg>(CfgCount);
                        }
                        break;
                    case 18: {
                        if (reader.ReadMessageStart()) {
                            int mConfigsKey = 0;
                            CKVKWonderCfg mConfigsValue = null;
                            uint ConfigsTag;
                            // This inner loop covers one map entry: field 1 (tag 8) is the key and
                            // field 2 (tag 18) is the nested row. It stops when ReadTag yields 0.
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
                                            mConfigsValue = new CKVKWonderCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    }
                                }
                            }
                            // An absent key means 0 and an absent row means null. Repeating a key
                            // throws ArgumentException.
                            _Configs_tmp.Add(mConfigsKey, mConfigsValue);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                }
            }
            Configs = _Configs_tmp;
        }
        
        public static CKVKWonder Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// Looking up an absent ID yields null.
        /// </summary>
        public static CKVKWonderCfg I(int typeID) => Instance.Configs.TryGetValue(typeID, out var result) ? result : null;
 
        /// <summary>
        /// Counts the stored entries, which can differ from CfgCount if the file's count does not
        /// match its entries.
        /// </summary>
        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);
        
        public static void Reload() => sInstance = CreateInstance(AssetPath);
    }
}

/*
 * Loads the territory colour table and serves its rows through a lazily created static instance.
 * The top-level protobuf message holds a row count and a map from integer ID to
 * CKVKTerritoryColorCfg rows. The constructor parses the stream. Instance creates the singleton
 * from AssetPath through CreateInstance on first use. I, Count and ContainsKey all read through
 * Instance, so whichever runs first triggers the load.
 */
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg {
    public sealed class CKVKTerritoryColor : ConfigBase<CKVKTerritoryColor, CKVKTerritoryColorCfg, int>, IConfig<CKVKTerritoryColorCfg, int>{
        public const string AssetPath = "Assets/Res/Config/ProtoGen/KVKTerritoryColor.bytes";
        public const string FileName = "KVKTerritoryColor.bytes";
        private static CKVKTerritoryColor sInstance = null;

        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CKVKTerritoryColorCfg> Configs { get; }

        public CKVKTerritoryColor(CodedInputStream reader) {
            CfgCount = 0;
            Dictionary<int, CKVKTerritoryColorCfg> _Configs_tmp = new Dictionary<int, CKVKTerritoryColorCfg>();
            uint mTag;
            while ((mTag = reader.ReadTag()) != 0) {
                switch (mTag) {
                    default:
                        reader.SkipLastField();
                        break;
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // The count only pre-sizes the dictionary. It is ignored once entries have
                        // been read, because replacing the dictionary then would drop them. A
                        // count of 0 or less leaves the default dictionary in place.
                        if (CfgCount > 0 && _Configs_tmp.Count == 0) {
                            _Configs_tmp = new Dictionary<int, CKVKTerritoryColorCfg>(CfgCount);
                        }
                        break;
                    case 18: {
                        if (reader.ReadMessageStart()) {
                            int mConfigsKey = 0;
                            CKVKTerritoryColorCfg mConfigsValue = null;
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
                                    // The row message sits inside the map entry, so it is opened
                                    // and closed around the row constructor, which reads its own
                                    // fields.
                                    case 18: {
                                        if (reader.ReadMessageStart()) {
                                            mConfigsValue = new CKVKTerritoryColorCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    }
                                }
                            }
                            // An entry with no value field stores null under its key. A repeated
                            // key makes Dictionary.Add throw, which aborts the load.
                            _Configs_tmp.Add(mConfigsKey, mConfigsValue);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                }
            }
            Configs = _Configs_tmp;
        }
        
        public static CKVKTerritoryColor Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// Returns null for an unknown ID instead of throwing. ContainsKey can still be true for an
        /// ID whose stored row is null.
        /// </summary>
        public static CKVKTerritoryColorCfg I(int typeID) => Instance.Configs.TryGetValue(typeID, out var result) ? result : null;
 
        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);
        
        /// <summary>
        /// Swaps in a freshly loaded instance. Rows already fetched from the old instance keep
        /// their old values.
        /// </summary>
        public static void Reload() => sInstance = CreateInstance(AssetPath);
    }
}

/*
 * Loads the tower table from a protobuf stream into an ID-keyed dictionary of CKVKTowerCfg rows,
 * plus a top-level MaxLevel value. It exposes them through a lazily created static instance.
 * Parsing happens once, in the constructor. Instance builds that object from AssetPath through
 * CreateInstance, and the lookup helpers all go through Instance.
 */
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg {
    public sealed class CKVKTower : ConfigBase<CKVKTower, CKVKTowerCfg, int>, IConfig<CKVKTowerCfg, int>{
        public const string AssetPath = "Assets/Res/Config/ProtoGen/KVKTower.bytes";
        public const string FileName = "KVKTower.bytes";
        private static CKVKTower sInstance = null;

        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CKVKTowerCfg> Configs { get; }
        /// <summary>
        /// Read from field 3 (tag 24) and stays 0 if the stream lacks it. It is stored exactly as
        /// read and is not checked against the rows.
        /// </summary>
        public int MaxLevel { get; }

        public CKVKTower(CodedInputStream reader) {
            CfgCount = 0;
            Dictionary<int, CKVKTowerCfg> _Configs_tmp = new Dictionary<int, CKVKTowerCfg>();
            MaxLevel = 0;
            uint mTag;
            while ((mTag = reader.ReadTag()) != 0) {
                switch (mTag) {
                    default:
                        reader.SkipLastField();
                        break;
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // Pre-sizes only when the count is positive and nothing has been added
                        // yet. If the count field appears after some entries, those entries stay
                        // in the existing dictionary.
                        if (CfgCount > 0 && _Configs_tmp.Count == 0) {
                            _Configs_tmp = new Dictionary<int, CKVKTowerCfg>(CfgCount);
                        }
                        break;
                    case 18: {
                        if (reader.ReadMessageStart()) {
                            int mConfigsKey = 0;
                            CKVKTowerCfg mConfigsValue = null;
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
                                            mConfigsValue = new CKVKTowerCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    }
                                }
                            }
                            // An entry without a key lands under 0, and one without a value stores
                            // null. A duplicate key throws from Dictionary.Add.
                            _Configs_tmp.Add(mConfigsKey, mConfigsValue);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 24:
                        MaxLevel = reader.ReadInt32();
                        break;
                }
            }
            Configs = _Configs_tmp;
        }
        
        public static CKVKTower Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// Returns null for an ID that is not in the table, so callers must check the result.
        /// </summary>
        public static CKVKTowerCfg I(int typeID) => Instance.Configs.TryGetValue(typeID, out var result) ? result : null;
 
        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);
        
        /// <summary>
        /// Replaces the cached instance outright, so the next Instance access returns the reloaded
        /// data.
        /// </summary>
        public static void Reload() => sInstance = CreateInstance(AssetPath);
    }
}

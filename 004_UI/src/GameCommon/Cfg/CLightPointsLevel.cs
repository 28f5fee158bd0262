/*
 * Loads the light points level table from one protobuf message: a row count, an ID-keyed map of
 * CLightPointsLevelCfg rows and a packed list of IDs, SortIdList. The constructor fills a
 * dictionary and a temporary list in a single tag loop. It then exposes the dictionary and an
 * array copy of the list. Instance builds the shared object from AssetPath through CreateInstance
 * on first access.
 */
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg {
    public sealed class CLightPointsLevel : ConfigBase<CLightPointsLevel, CLightPointsLevelCfg, int>, IConfig<CLightPointsLevelCfg, int>{
        public const string AssetPath = "Assets/Res/Config/ProtoGen/LightPointsLevel.bytes";
        public const string FileName = "LightPointsLevel.bytes";
        private static CLightPointsLevel sInstance = null;

        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CLightPointsLevelCfg> Configs { get; }
        /// <summary>
        /// Kept in file order; nothing here sorts it or checks that its IDs exist in Configs.
        /// </summary>
        [ClientOnly]
        public IReadOnlyList<int> SortIdList { get; }

        public CLightPointsLevel(CodedInputStream reader) {
            CfgCount = 0;
            Dictionary<int, CLightPointsLevelCfg> _Configs_tmp = new Dictionary<int, CLightPointsLevelCfg>();
            // Disposed at the end of the constructor, so the list is copied with ToArray before
            // returning.
            using var _3 = ListPool<int>.Get(out var SortIdList_tmp);
            uint mTag;
            while ((mTag = reader.ReadTag()) != 0) {
                switch (mTag) {
                    default:
                        reader.SkipLastField();
                        break;
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // Pre-sizes only when the count is positive and no entry has been read
                        // yet, which keeps any entries already parsed.
                        if (CfgCount > 0 && _Configs_tmp.Count == 0) {
                            _Configs_tmp = new Dictionary<int, CLightPointsLevelCfg>(CfgCount);
                        }
                        break;
                    case 18: {
                        if (reader.ReadMessageStart()) {
                            int mConfigsKey = 0;
                            CLightPointsLevelCfg mConfigsValue = null;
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
                                            mConfigsValue = new CLightPointsLevelCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    }
                                }
                            }
                            // An entry without a value gets a null row. A duplicate ID throws and
                            // stops loading.
                            _Configs_tmp.Add(mConfigsKey, mConfigsValue);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    //ClientOnly
                    case 26: {
                        if (reader.ReadMessageStart()) {
                            // Tag 26 is field 3, packed: varints are read until the block's limit,
                            // and further blocks append.
                            while (!reader.ReachedLimit) {
                                int sortIdList = reader.ReadInt32();
                                SortIdList_tmp.Add(sortIdList);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                }
            }
            Configs = _Configs_tmp;
            // An empty array, not null, when the field is absent.
            SortIdList = SortIdList_tmp.ToArray();
        }
        
        public static CLightPointsLevel Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// Returns null for an unknown ID.
        /// </summary>
        public static CLightPointsLevelCfg I(int typeID) => Instance.Configs.TryGetValue(typeID, out var result) ? result : null;
 
        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);
        
        /// <summary>
        /// Builds a new instance, and the next Instance call sees it.
        /// </summary>
        public static void Reload() => sInstance = CreateInstance(AssetPath);
    }
}

/*
 * Loads the hero upgrade-route table. The constructor reads a declared count (tag 8) and key/row
 * entries (tag 18) from a protobuf stream into a read-only dictionary, building each row with
 * CActvHeroUpRouteCfg on the same reader. A lazily created static instance loaded from AssetPath
 * backs I, Count and ContainsKey, and Reload rebuilds it.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    /// <summary>
    /// 英雄提升路线
    /// </summary>
    public sealed class CActvHeroUpRoute : ConfigBase<CActvHeroUpRoute, CActvHeroUpRouteCfg, int>, IConfig<CActvHeroUpRouteCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvHeroUpRoute.bytes";
        public const string FileName = "ActvHeroUpRoute.bytes";

        /// <summary>
        /// 英雄提升路线
        /// </summary>
        public int CfgCount { get; }

        /// <summary>
        /// 英雄提升路线
        /// </summary>
        public IReadOnlyDictionary<int, CActvHeroUpRouteCfg> Configs { get; }

        /// <summary>
        /// Reads until ReadTag returns 0, handling the varint count at tag 8 and the map entries at
        /// tag 18, and skipping anything else.
        /// </summary>
        public CActvHeroUpRoute(CodedInputStream reader)
        {
            CfgCount = 0;

            var configDict = new Dictionary<int, CActvHeroUpRouteCfg>();

            uint tag;

            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        this.CfgCount = reader.ReadInt32();
                        // Pre-sizes only while the dictionary is still empty, so rows already read
                        // survive a late count field.
                        if (this.CfgCount > 0 && configDict.Count == 0) configDict = new Dictionary<int, CActvHeroUpRouteCfg>(this.CfgCount);
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            int key = default(int);
                            CActvHeroUpRouteCfg value = default(CActvHeroUpRouteCfg);

                            uint tagInMessage;

                            while ((tagInMessage = reader.ReadTag()) != 0)
                            {
                                switch (tagInMessage)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            value = new CActvHeroUpRouteCfg(reader);
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // A duplicate key throws from Add. Entries missing a key or body store
                            // 0 or null.
                            configDict.Add(key, value);

                            reader.ReadMessageEnd();
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }

            this.Configs = configDict;
        }

        public static CActvHeroUpRoute Instance
        {
            get
            {
                // Loaded from AssetPath on first access and cached afterwards.
                return CActvHeroUpRoute.sInstance ??
                    (CActvHeroUpRoute.sInstance = CActvHeroUpRoute.CreateInstance(CActvHeroUpRoute.AssetPath));
            }
        }

        /// <summary>
        /// Unknown ids return null instead of throwing.
        /// </summary>
        public static CActvHeroUpRouteCfg I(int typeID)
        {
            CActvHeroUpRouteCfg value;

            if (!CActvHeroUpRoute.Instance.Configs.TryGetValue(typeID, out value))
            {
                return null;
            }

            return value;
        }

        public static int Count
        {
            get { return CActvHeroUpRoute.Instance.Configs.Count; }
        }

        public static bool ContainsKey(int typeID)
        {
            return CActvHeroUpRoute.Instance.Configs.ContainsKey(typeID);
        }

        /// <summary>
        /// Replaces the cached instance; objects taken from Instance earlier keep the old rows.
        /// </summary>
        public static void Reload()
        {
            CActvHeroUpRoute.sInstance = CActvHeroUpRoute.CreateInstance(CActvHeroUpRoute.AssetPath);
        }

        private static CActvHeroUpRoute sInstance;
    }
}

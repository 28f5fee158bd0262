/*
 * Decodes the season hero attribute table from protobuf bytes into an int-keyed row lookup, plus
 * GroupIDs, which maps an int to an int-to-int dictionary message. The object is kept in a static
 * instance. The table constructor passes the reader to CKVKSeasonHeroAttrCfg for each row and to
 * CDictInt32Int32InnerMessage for each group entry. Lookups go through Instance, which loads the
 * table on first use.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    public sealed class CKVKSeasonHeroAttr : ConfigBase<CKVKSeasonHeroAttr, CKVKSeasonHeroAttrCfg, int>, IConfig<CKVKSeasonHeroAttrCfg, int>, ICfgBase, ICfgProtoBase
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/KVKSeasonHeroAttr.bytes";
        public const string FileName = "KVKSeasonHeroAttr.bytes";
        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CKVKSeasonHeroAttrCfg> Configs { get; }
        /// <summary>
        /// Filled from top-level field 3 (tag 26); a group entry without its nested value is stored
        /// as null.
        /// </summary>
        public IReadOnlyDictionary<int, CDictInt32Int32InnerMessage> GroupIDs { get; }
        public CKVKSeasonHeroAttr(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = default;
            var tempConfigs = new Dictionary<int, CKVKSeasonHeroAttrCfg>();
            var tempGroupIDs = new Dictionary<int, CDictInt32Int32InnerMessage>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            switch (tag)
            {
                case 8:
                {
                    CfgCount = reader.ReadInt32();
                    // The dictionary is sized in advance only before any row has been added.
                    if (CfgCount > 0 && tempConfigs.Count == 0) { tempConfigs = new Dictionary<int, CKVKSeasonHeroAttrCfg>(CfgCount); }
                    break;
                }
                case 18:
                {
                    if (reader.ReadMessageStart())
                    {
                        int Key = default;
                        CKVKSeasonHeroAttrCfg Value = default;
                        uint tag1;
                        while ((tag1 = reader.ReadTag()) != 0)
                        switch (tag1)
                        {
                            case 8:
                            {
                                Key = reader.ReadInt32();
                                break;
                            }
                            case 18:
                            {
                                if (reader.ReadMessageStart())
                                {
                                    Value = new CKVKSeasonHeroAttrCfg(reader);
                                    reader.ReadMessageEnd(false);
                                }
                                break;
                            }
                            default: reader.SkipLastField(); break;
                        }
                        // A repeated key makes Add throw, and a missing key stores the row under
                        // 0.
                        tempConfigs.Add(Key, Value);
                        reader.ReadMessageEnd(false);
                    }
                    break;
                }
                case 26:
                {
                    if (reader.ReadMessageStart())
                    {
                        int Key = default;
                        CDictInt32Int32InnerMessage Value = default;
                        uint tag1;
                        while ((tag1 = reader.ReadTag()) != 0)
                        switch (tag1)
                        {
                            case 8:
                            {
                                Key = reader.ReadInt32();
                                break;
                            }
                            case 18:
                            {
                                if (reader.ReadMessageStart())
                                {
                                    Value = new CDictInt32Int32InnerMessage(reader);
                                    reader.ReadMessageEnd(false);
                                }
                                break;
                            }
                            default: reader.SkipLastField(); break;
                        }
                        // Missing and repeated keys behave the same way as in the row map.
                        tempGroupIDs.Add(Key, Value);
                        reader.ReadMessageEnd(false);
                    }
                    break;
                }
                default: reader.SkipLastField(); break;
            }
            Configs = tempConfigs;
            GroupIDs = tempGroupIDs;
        }
        private static CKVKSeasonHeroAttr sInstance;
        public static CKVKSeasonHeroAttr Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        public static CKVKSeasonHeroAttrCfg I(int typeID)
        {
            // Null for an unknown ID and for an entry stored without a row.
            return !Instance.Configs.TryGetValue(typeID, out var cfg) ? null : cfg;
        }
        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }
        public static void Reload()
        {
            // Always rebuilds and replaces the cached object; references held elsewhere keep the
            // old data.
            sInstance = CreateInstance(AssetPath);
        }
    }
}

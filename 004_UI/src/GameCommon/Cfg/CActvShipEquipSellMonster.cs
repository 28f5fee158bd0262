/*
 * Loads the sale-monster table into two read-only maps. Row entries in field 2 map int keys to
 * CActvShipEquipSellMonsterCfg and form Configs. Entries in field 3 map int keys to
 * CListInt32InnerMessage and form ContentIndexIds. An optional count in field 1 presizes the row
 * map. Static members read a single lazily built instance loaded from AssetPath, and Reload swaps
 * it out.
 */
using GARBEZO.Google.Protobuf;
using System.Collections.Generic;
namespace GameCommon.Cfg
{
    public sealed class CActvShipEquipSellMonster : ConfigBase<CActvShipEquipSellMonster, CActvShipEquipSellMonsterCfg, int>, IConfig<CActvShipEquipSellMonsterCfg, int>, ICfgBase, ICfgProtoBase
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvShipEquipSellMonster.bytes";
        public const string FileName = "ActvShipEquipSellMonster.bytes";
        public CActvShipEquipSellMonster(CodedInputStream reader)
        {
            CfgCount = 0;
            Dictionary<int, CActvShipEquipSellMonsterCfg> cfg = new Dictionary<int, CActvShipEquipSellMonsterCfg>();
            // This map is filled from field 3 and never presized.
            Dictionary<int, CListInt32InnerMessage> index = new Dictionary<int, CListInt32InnerMessage>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // The count replaces the row map only while it is still empty and only
                        // when the count is positive. A count of 0 or below keeps the
                        // default-sized map.
                        if (CfgCount > 0 && cfg.Count == 0)
                            cfg = new Dictionary<int, CActvShipEquipSellMonsterCfg>(CfgCount);
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            // Entries missing a key land under 0, and entries missing a value
                            // store null.
                            int key = 0;
                            CActvShipEquipSellMonsterCfg val = null;
                            
                            uint tag2;
                            while ((tag2 = reader.ReadTag()) != 0)
                            {
                                switch (tag2)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            // The constructor reads the embedded row up to its
                                            // end, then ReadMessageEnd returns to the outer entry.
                                            val = new CActvShipEquipSellMonsterCfg(reader);
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Dictionary.Add rejects a repeated key with an exception, so every
                            // row key must be unique.
                            cfg.Add(key, val);
                            reader.ReadMessageEnd();
                        }
                        break;
                    // Tag 26 is field 3 with wire type 2. It is decoded with the same key/value
                    // pattern as the rows, into the second map.
                    case 26:
                        if (reader.ReadMessageStart())
                        {
                            int key = 0;
                            CListInt32InnerMessage val = null;
                            
                            uint tag2;
                            while ((tag2 = reader.ReadTag()) != 0)
                            {
                                switch (tag2)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            val = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Keys in this map must also be unique, or Add throws and the load
                            // fails.
                            index.Add(key, val);
                            reader.ReadMessageEnd();
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            // Both maps are published together at the end of parsing.
            Configs = cfg;
            ContentIndexIds = index;
        }

        static CActvShipEquipSellMonster sInstance;

        /// <summary>
        /// The instance is created when first needed and cached in sInstance until Reload.
        /// </summary>
        public static CActvShipEquipSellMonster Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        
        /// <summary>
        /// Gives null for an ID that is not in Configs.
        /// </summary>
        public static CActvShipEquipSellMonsterCfg I(int typeID)
        {
            if (Instance.Configs.TryGetValue(typeID,out CActvShipEquipSellMonsterCfg data))
                return data;
            return null;
        }

        public int CfgCount { get; }

        public System.Collections.Generic.IReadOnlyDictionary<int, CActvShipEquipSellMonsterCfg> Configs { get; }

        public System.Collections.Generic.IReadOnlyDictionary<int, CListInt32InnerMessage> ContentIndexIds { get; }

        /// <summary>
        /// Reports only the row count.
        /// </summary>
        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

        public static void Reload() => sInstance = CreateInstance(AssetPath);
    }
}

/*
 * Loads the sale-item table from a protobuf message into two read-only dictionaries. Field 2 holds
 * map entries from an int key to a CActvShipEquipSellItemCfg row, which go to Configs. Field 3
 * holds map entries from an int key to a CListInt32InnerMessage, which go to ContentIndexIds.
 * Field 1 optionally gives the row count, which sizes only the row dictionary. A static instance,
 * built on first use from AssetPath, serves the static lookups, and Reload replaces it.
 */
using GARBEZO.Google.Protobuf;
using System.Collections.Generic;
namespace GameCommon.Cfg
{
    public sealed class CActvShipEquipSellItem : ConfigBase<CActvShipEquipSellItem, CActvShipEquipSellItemCfg, int>, IConfig<CActvShipEquipSellItemCfg, int>, ICfgBase, ICfgProtoBase
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvShipEquipSellItem.bytes";
        public const string FileName = "ActvShipEquipSellItem.bytes";
        public CActvShipEquipSellItem(CodedInputStream reader)
        {
            CfgCount = 0;
            Dictionary<int, CActvShipEquipSellItemCfg> cfg = new Dictionary<int, CActvShipEquipSellItemCfg>();
            // The second dictionary is never presized, because the count field describes only the
            // rows.
            Dictionary<int, CListInt32InnerMessage> index = new Dictionary<int, CListInt32InnerMessage>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // Presizing happens only when the count is positive and no row has been
                        // stored, so a late count cannot discard rows already read.
                        if (CfgCount > 0 && cfg.Count == 0)
                            cfg = new Dictionary<int, CActvShipEquipSellItemCfg>(CfgCount);
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            // A missing key tag gives key 0, and a missing value tag stores null.
                            int key = 0;
                            CActvShipEquipSellItemCfg val = null;
                            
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
                                            val = new CActvShipEquipSellItemCfg(reader);
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Add throws on a duplicate row key, so the table fails to load
                            // instead of keeping the last duplicate.
                            cfg.Add(key, val);
                            reader.ReadMessageEnd();
                        }
                        break;
                    // Tag 26 is field 3 with wire type 2 (length-delimited). Each of these map
                    // entries has the same key/value layout as the row entries, but its value is a
                    // CListInt32InnerMessage.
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
                            // Duplicate keys throw here as well, for the same reason as for the
                            // rows.
                            index.Add(key, val);
                            reader.ReadMessageEnd();
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            // Both dictionaries are assigned only after the whole stream is read, so the
            // properties are never seen half filled.
            Configs = cfg;
            ContentIndexIds = index;
        }

        static CActvShipEquipSellItem sInstance;

        /// <summary>
        /// The first access loads the asset. Instances fetched before a Reload keep their own
        /// Configs and ContentIndexIds.
        /// </summary>
        public static CActvShipEquipSellItem Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        
        /// <summary>
        /// Looks up rows only; ContentIndexIds must be read through Instance. An unknown ID returns
        /// null.
        /// </summary>
        public static CActvShipEquipSellItemCfg I(int typeID)
        {
            if (Instance.Configs.TryGetValue(typeID,out CActvShipEquipSellItemCfg data))
                return data;
            return null;
        }

        public int CfgCount { get; }

        public System.Collections.Generic.IReadOnlyDictionary<int, CActvShipEquipSellItemCfg> Configs { get; }

        public System.Collections.Generic.IReadOnlyDictionary<int, CListInt32InnerMessage> ContentIndexIds { get; }

        /// <summary>
        /// Counts rows in Configs, not entries in ContentIndexIds.
        /// </summary>
        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

        public static void Reload() => sInstance = CreateInstance(AssetPath);
    }
}

/*
 * Loads the ship-equipment sale table, which maps int keys to CActvShipEquipSellCfg rows. The
 * top-level message holds an optional count in field 1 and repeated map entries in field 2. The
 * finished dictionary becomes Configs on one static instance, which is created on first use from
 * AssetPath. The static I, Count and ContainsKey members all read that instance, and Reload builds
 * a new one.
 */
using GARBEZO.Google.Protobuf;
using System.Collections.Generic;
namespace GameCommon.Cfg
{
    public sealed class CActvShipEquipSell : ConfigBase<CActvShipEquipSell, CActvShipEquipSellCfg, int>, IConfig<CActvShipEquipSellCfg, int>, ICfgBase, ICfgProtoBase
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvShipEquipSell.bytes";
        public const string FileName = "ActvShipEquipSell.bytes";
        public CActvShipEquipSell(CodedInputStream reader)
        {
            CfgCount = 0;
            Dictionary<int, CActvShipEquipSellCfg> cfg = new Dictionary<int, CActvShipEquipSellCfg>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // The count is a capacity hint only. It applies when it is above zero and
                        // the dictionary is still empty; otherwise the dictionary is not replaced,
                        // so entries already added are not lost.
                        if (CfgCount > 0 && cfg.Count == 0)
                            cfg = new Dictionary<int, CActvShipEquipSellCfg>(CfgCount);
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            // The key defaults to 0 and the value to null, covering entries that
                            // lack either field.
                            int key = 0;
                            CActvShipEquipSellCfg val = null;
                            
                            uint tag2;
                            while ((tag2 = reader.ReadTag()) != 0)
                            {
                                switch (tag2)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 18:
                                        // The nested row message is decoded entirely by the
                                        // CActvShipEquipSellCfg constructor, and ReadMessageEnd
                                        // then closes it.
                                        if (reader.ReadMessageStart())
                                        {
                                            val = new CActvShipEquipSellCfg(reader);
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // A duplicate key makes Dictionary.Add throw, which aborts
                            // construction of the whole table.
                            cfg.Add(key, val);
                            reader.ReadMessageEnd();
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            Configs = cfg;
        }

        static CActvShipEquipSell sInstance;

        /// <summary>
        /// Lazy creation means the asset is first read when any static member is first used.
        /// </summary>
        public static CActvShipEquipSell Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        
        /// <summary>
        /// A missing ID yields null.
        /// </summary>
        public static CActvShipEquipSellCfg I(int typeID)
        {
            if (Instance.Configs.TryGetValue(typeID,out CActvShipEquipSellCfg data))
                return data;
            return null;
        }

        public int CfgCount { get; }

        public System.Collections.Generic.IReadOnlyDictionary<int, CActvShipEquipSellCfg> Configs { get; }

        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

        public static void Reload() => sInstance = CreateInstance(AssetPath);
    }
}

/*
 * Parses the furniture-decoration table into a dictionary of CFurnitureDecorateCfg keyed by ID
 * plus five side lookups, and shares one lazily loaded instance. Field 2 entries carry a nested
 * config message and field 3 entries carry an int list. Fields 4 to 7 are plain int-to-int map
 * entries using Key and Value fields. Each map is filled in stream order and then published as a
 * read-only property; the field 7 map becomes SkinId2FurnitureCfgIds. Static lookups load through
 * Instance, and Reload swaps in a new instance.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    public sealed class CFurnitureDecorate : ConfigBase<CFurnitureDecorate, CFurnitureDecorateCfg, int>, IConfig<CFurnitureDecorateCfg, int>
    {
        public int CfgCount { get; }
        public const string AssetPath = "Assets/Res/Config/ProtoGen/FurnitureDecorate.bytes";
        public const string FileName = "FurnitureDecorate.bytes";

        public IReadOnlyDictionary<int, CFurnitureDecorateCfg> Configs { get; }
        /// <summary>
        /// Built from field 3 entries. Each value is an int-list message, or null when the entry
        /// lacks one.
        /// </summary>
        public IReadOnlyDictionary<int, CListInt32InnerMessage> TypedIDs { get; }
        /// <summary>
        /// Built from field 4. A key or value absent from an entry reads as 0.
        /// </summary>
        public IReadOnlyDictionary<int, int> UnlockPlotIDs { get; }
        /// <summary>
        /// Built from field 5, using each entry's Key and Value fields.
        /// </summary>
        public IReadOnlyDictionary<int, int> MaterialBuilding2FurnitureIDs { get; }
        public IReadOnlyDictionary<int, int> FunctionFurnitureMap { get; }
        /// <summary>
        /// Filled from the field 7 entries, which the constructor collects as SkinMap.
        /// </summary>
        public IReadOnlyDictionary<int, int> SkinId2FurnitureCfgIds { get; }

        /// <summary>
        /// Reads tags until ReadTag returns 0: 8 is field 1 as a varint, and 18 through 58 are
        /// fields 2 to 7, length-delimited. Everything else is skipped.
        /// </summary>
        public CFurnitureDecorate(CodedInputStream reader)
        {
            CfgCount = 0;
            var tmp_Configs = new Dictionary<int, CFurnitureDecorateCfg>();
            var tmp_TypedIDs = new Dictionary<int, CListInt32InnerMessage>();
            var tmp_UnlockPlotIDs = new Dictionary<int, int>();
            var tmp_MaterialBuilding2FurnitureIDs = new Dictionary<int, int>();
            var tmp_functionFurnitureMap = new Dictionary<int, int>();
            var tmp_SkinMap = new Dictionary<int, int>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8: //CfgCount
                        CfgCount = reader.ReadInt32();
                        // Only presizes Configs while it is still empty, so a count arriving after
                        // entries does not throw them away. The other dictionaries are created
                        // without a capacity.
                        if (CfgCount > 0 && tmp_Configs.Count == 0)
                        {
                            tmp_Configs = new Dictionary<int, CFurnitureDecorateCfg>(CfgCount);
                        }
                        break;
                    case 18: //Configs
                        if (reader.ReadMessageStart())
                        {
                            int tmp_keyConfigs = 0;
                            CFurnitureDecorateCfg tmp_valConfigs = null;
                            // The inner loop stops when ReadTag yields 0 at the end of the entry.
                            // The shared tag variable is overwritten, which works because the
                            // outer loop reads a new tag next.
                            while ((tag = reader.ReadTag()) != 0)
                            {
                                switch (tag)
                                {
                                    case 8: //ID
                                        tmp_keyConfigs = reader.ReadInt32();
                                        break;
                                    case 18: //Cfg
                                        if (reader.ReadMessageStart())
                                        {
                                            tmp_valConfigs = new CFurnitureDecorateCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Dictionary.Add throws on a duplicate ID, so a repeated key fails the
                            // whole load. A missing Cfg field stores null under the key.
                            tmp_Configs.Add(tmp_keyConfigs, tmp_valConfigs);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 26: //TypedIDs
                        if (reader.ReadMessageStart())
                        {
                            int tmp_keyTypedIDs = 0;
                            CListInt32InnerMessage tmp_valTypedIDs = null;
                            while ((tag = reader.ReadTag()) != 0)
                            {
                                switch (tag)
                                {
                                    case 8: //ID
                                        tmp_keyTypedIDs = reader.ReadInt32();
                                        break;
                                    case 18: //Cfg
                                        if (reader.ReadMessageStart())
                                        {
                                            // The nested list message is decoded by
                                            // CListInt32InnerMessage from the same reader. Without
                                            // this field the entry stores null in TypedIDs.
                                            tmp_valTypedIDs = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            tmp_TypedIDs.Add(tmp_keyTypedIDs, tmp_valTypedIDs);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 34: //UnlockPlotIDs
                        if (reader.ReadMessageStart())
                        {
                            // Both parts default to 0: an entry carrying only a Key maps that key
                            // to 0, and one with only a Value is stored under key 0. Example: Key
                            // 12, Value 7 maps 12 to 7, and a second entry with Key 12 throws.
                            int tmp_keyUnlockPlotIDs = 0;
                            int tmp_valUnlockPlotIDs = 0;
                            while ((tag = reader.ReadTag()) != 0)
                            {
                                switch (tag)
                                {
                                    case 8: //Key
                                        tmp_keyUnlockPlotIDs = reader.ReadInt32();
                                        break;
                                    // Value sits in field 2 as a varint (tag 16), unlike Configs,
                                    // whose field 2 is a nested message (tag 18).
                                    case 16: //Value
                                        tmp_valUnlockPlotIDs = reader.ReadInt32();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            tmp_UnlockPlotIDs.Add(tmp_keyUnlockPlotIDs, tmp_valUnlockPlotIDs);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 42: //MaterialBuilding2FurnitureIDs
                        if (reader.ReadMessageStart())
                        {
                            int tmp_keyMaterialBuilding2FurnitureIDs = 0;
                            int tmp_valMaterialBuilding2FurnitureIDs = 0;
                            while ((tag = reader.ReadTag()) != 0)
                            {
                                switch (tag)
                                {
                                    case 8: //Key
                                        tmp_keyMaterialBuilding2FurnitureIDs = reader.ReadInt32();
                                        break;
                                    case 16: //Value
                                        tmp_valMaterialBuilding2FurnitureIDs = reader.ReadInt32();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Same duplicate rule as the other maps: a repeated building key
                            // throws.
                            tmp_MaterialBuilding2FurnitureIDs.Add(tmp_keyMaterialBuilding2FurnitureIDs, tmp_valMaterialBuilding2FurnitureIDs);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 50: //FunctionFurnitureMap
                        if (reader.ReadMessageStart())
                        {
                            int tmp_keyFunctionFurnitureMap = 0;
                            int tmp_valFunctionFurnitureMap = 0;
                            while ((tag = reader.ReadTag()) != 0)
                            {
                                switch (tag)
                                {
                                    case 8: //Key
                                        tmp_keyFunctionFurnitureMap = reader.ReadInt32();
                                        break;
                                    case 16: //Value
                                        tmp_valFunctionFurnitureMap = reader.ReadInt32();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Collected here and published as FunctionFurnitureMap. A duplicate
                            // key throws.
                            tmp_functionFurnitureMap.Add(tmp_keyFunctionFurnitureMap, tmp_valFunctionFurnitureMap);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 58: //SkinMap
                        if (reader.ReadMessageStart())
                        {
                            int tmp_keySkinMap = 0;
                            int tmp_valSkinMap = 0;
                            while ((tag = reader.ReadTag()) != 0)
                            {
                                switch (tag)
                                {
                                    case 8: //Key
                                        tmp_keySkinMap = reader.ReadInt32();
                                        break;
                                    case 16: //Value
                                        tmp_valSkinMap = reader.ReadInt32();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // SkinMap entries end up in SkinId2FurnitureCfgIds. Duplicate keys
                            // throw like the other maps.
                            tmp_SkinMap.Add(tmp_keySkinMap, tmp_valSkinMap);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            // Dictionaries are assigned directly, not copied, and exposed through read-only
            // interface types.
            Configs = tmp_Configs;
            TypedIDs = tmp_TypedIDs;
            UnlockPlotIDs = tmp_UnlockPlotIDs;
            MaterialBuilding2FurnitureIDs = tmp_MaterialBuilding2FurnitureIDs;
            FunctionFurnitureMap = tmp_functionFurnitureMap;
            SkinId2FurnitureCfgIds = tmp_SkinMap;
        }

        private static CFurnitureDecorate sInstance;
        /// <summary>
        /// Created on first access through CreateInstance and cached until Reload.
        /// </summary>
        public static CFurnitureDecorate Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        /// <summary>
        /// Returns null when typeID is absent instead of throwing.
        /// </summary>
        public static CFurnitureDecorateCfg I(int typeID)
        {
            return Instance.Configs.TryGetValue(typeID, out var Cfg) ? Cfg : null;
        }
        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }
        /// <summary>
        /// Swaps in a new instance. Configs fetched earlier keep the previous data.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }
}

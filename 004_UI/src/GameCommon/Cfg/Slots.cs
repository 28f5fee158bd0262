/*
 * Loads the slot table from Slots.bytes into a singleton that holds one row per slot ID plus three
 * lookup maps. The constructor reads the top-level message tag by tag. Field 1 gives a count that
 * sets the starting size of Configs, field 2 entries map IDs to CSlotsCfg rows decoded from the
 * same reader, fields 3 and 4 are int-to-int maps, and field 5 maps an int to a
 * CDictInt32Int32InnerMessage. Each map entry is parsed as a small sub-message whose absent key or
 * value stays at its default. The static accessors go through Instance, which loads the table on
 * first use, and Reload replaces it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using GameCommon;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    /// <summary>
    /// 槽位配置
    /// </summary>
    public sealed class CSlots : ConfigBase<CSlots, CSlotsCfg, int>, IConfig<CSlotsCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/Slots.bytes";
        public const string FileName = "Slots.bytes";


        /// <summary>
        /// Declared entry count. Here it only sets the starting size of Configs and is never
        /// compared with the number of entries read.
        /// </summary>
        public int CfgCount { get; }

        /// <summary>
        /// ID → row, filled from the repeated field 2 (tag 18).
        /// </summary>
        public IReadOnlyDictionary<int, CSlotsCfg> Configs { get; }

        /// <summary>
        /// Int-to-int map from field 3 (tag 26). A key repeated across entries throws during
        /// loading.
        /// </summary>
        public IReadOnlyDictionary<int, int> FreeUnlockData { get; }

        /// <summary>
        /// Same shape and rules as FreeUnlockData, read from field 4 (tag 34).
        /// </summary>
        public IReadOnlyDictionary<int, int> MaxUnlockData { get; }

        /// <summary>
        /// Read from field 5 (tag 42). An entry with no value block stores null for its key.
        /// </summary>
        public IReadOnlyDictionary<int, CDictInt32Int32InnerMessage> SlotIDLookup { get; }

        public CSlots(CodedInputStream reader)
        {
            #region 默认值初始化赋值
            // All four dictionaries exist before parsing, so each property is non-null and empty
            // even when the stream holds no entries for it.
            CfgCount = 0;
            var Configs_Temp = new Dictionary<int, CSlotsCfg>();
            var FreeUnlockData_Temp = new Dictionary<int, int>();
            var MaxUnlockData_Temp = new Dictionary<int, int>();
            var SlotIDLookup_Temp = new  Dictionary<int, CDictInt32Int32InnerMessage>();

            uint t;
            while ((t = reader.ReadTag()) != 0)
            {

                switch (t) 
                {
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // The dictionary is resized only when the count is positive and nothing
                        // has been added yet. For example, a count of 12 read before any entry
                        // gives a dictionary with room for 12, while a count of 0 or a negative
                        // count keeps the default dictionary.
                        if (CfgCount > 0 && Configs_Temp.Count == 0)
                        {
                            Configs_Temp = new Dictionary<int, CSlotsCfg>(CfgCount);
                        }
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {

                            // Defaults for one entry: a missing key becomes 0, and a missing value
                            // leaves null.
                            int Configs_TempKey = 0;
                            CSlotsCfg Configs_TempVal = null;
                            uint t2;
                            while ((t2 = (reader.ReadTag())) != 0)
                            {            
                                switch (t2) 
                                {
                                    case 8:
                                        Configs_TempKey = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            // The nested constructor consumes fields up to the end
                                            // of the value block, and ReadMessageEnd then hands
                                            // the reader back to the entry loop.
                                            Configs_TempVal = new CSlotsCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Dictionary.Add throws on a key that is already present, so two rows
                            // with the same ID stop loading.
                            Configs_Temp.Add(Configs_TempKey, Configs_TempVal);

                            reader.ReadMessageEnd(false);
                        }
                        break;                
                    case 26:
                        if (reader.ReadMessageStart())
                        {

                            // The key is in field 1 (tag 8) and the value in field 2 (tag 16). For
                            // example, an entry holding only 3 as its key is stored as 3 → 0.
                            int FreeUnlockData_TempKey = 0;
                            int FreeUnlockData_TempVal = 0;
                            uint t2;
                            while ((t2 = (reader.ReadTag())) != 0)
                            {            
                                switch (t2) 
                                {
                                    case 8:
                                        FreeUnlockData_TempKey = reader.ReadInt32();
                                        break;
                                    case 16:
                                        FreeUnlockData_TempVal = reader.ReadInt32();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // A duplicate key throws here as well.
                            FreeUnlockData_Temp.Add(FreeUnlockData_TempKey, FreeUnlockData_TempVal);

                            reader.ReadMessageEnd(false);
                        }
                        break;                
                    case 34:
                        if (reader.ReadMessageStart())
                        {

                            // Same key/value layout and defaults as the FreeUnlockData entries.
                            int MaxUnlockData_TempKey = 0;
                            int MaxUnlockData_TempVal = 0;
                            uint t2;
                            while ((t2 = (reader.ReadTag())) != 0)
                            {            
                                switch (t2) 
                                {
                                    case 8:
                                        MaxUnlockData_TempKey = reader.ReadInt32();
                                        break;
                                    case 16:
                                        MaxUnlockData_TempVal = reader.ReadInt32();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // A duplicate key throws here as well.
                            MaxUnlockData_Temp.Add(MaxUnlockData_TempKey, MaxUnlockData_TempVal);

                            reader.ReadMessageEnd(false);
                        }
                        break;                
                    case 42:
                        if (reader.ReadMessageStart())
                        {

                            int SlotIDLookup_TempKey = 0;
                            CDictInt32Int32InnerMessage SlotIDLookup_TempVal = null;
                            uint t2;
                            while ((t2 = (reader.ReadTag())) != 0)
                            {            
                                switch (t2) 
                                {
                                    case 8:
                                        SlotIDLookup_TempKey = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            // The inner decoder reads up to the end of the value
                                            // block, and ReadMessageEnd then returns the reader to
                                            // the enclosing entry.
                                            SlotIDLookup_TempVal = new CDictInt32Int32InnerMessage(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // A duplicate key throws, and an entry with no value block stores
                            // null.
                            SlotIDLookup_Temp.Add(SlotIDLookup_TempKey, SlotIDLookup_TempVal);

                            reader.ReadMessageEnd(false);
                        }
                        break;
                    default:
                        // Unhandled top-level tags are skipped whole, so the fields that follow
                        // still decode.
                        reader.SkipLastField();
                        break;
                }
            }

            // The mutable dictionaries are exposed only through read-only interfaces.
            Configs = Configs_Temp;
            FreeUnlockData = FreeUnlockData_Temp;
            MaxUnlockData = MaxUnlockData_Temp;
            SlotIDLookup = SlotIDLookup_Temp;
            #endregion 默认值初始化赋值
        }
        
        private static CSlots sInstance;
        /// <summary>
        /// Created from AssetPath on first access. After Reload, references taken earlier still
        /// point at the old data.
        /// </summary>
        public static CSlots Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        
        /// <summary>
        /// Returns null rather than throwing when the ID is not present.
        /// </summary>
        public static CSlotsCfg I(int typeID)
        {
            if (Instance.Configs.TryGetValue(typeID, out var value))
                return value;
                
            return null;
        }
        
    
        /// <summary>
        /// Counts the decoded entries, not CfgCount.
        /// </summary>
        public static int Count => Instance.Configs.Count;
        
        /// <summary>
        /// Goes through Instance, so calling it loads the table if it is not loaded yet.
        /// </summary>
        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }
        
        /// <summary>
        /// Always rebuilds; the next Instance access returns the new object.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }
    
    /// <summary>
    /// One slot row. Every field defaults to 0, so a field left out of the data reads as zero.
    /// </summary>
    public sealed class CSlotsCfg : ICfgProtoBase
    {
        public int ID { get; }
        
        public int Type { get; }
        
        public int SlotCount { get; }
        
        public int PlayerLv { get; }
        
        /// <summary>
        /// 64-bit and read with ReadInt64 from field 5 (tag 40), so the cost can go beyond the int
        /// range.
        /// </summary>
        public long GoldCost { get; }
        
        public int GemCost { get; }
        
        
        public CSlotsCfg(CodedInputStream reader)
        {
            #region 默认值初始化赋值
            ID = 0;
            Type = 0;
            SlotCount = 0;
            PlayerLv = 0;
            GoldCost = 0L;
            GemCost = 0;
            uint t;
            // Tags 8 to 48 are the varint fields 1 to 6. The loop ends when ReadTag returns 0 at
            // the end of the row's block, and any other tag is skipped.
            while ((t = reader.ReadTag()) != 0)
            {
                
                switch (t) 
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 16:
                        Type = reader.ReadInt32();
                        break;
                    case 24:
                        SlotCount = reader.ReadInt32();
                        break;
                    case 32:
                        PlayerLv = reader.ReadInt32();
                        break;
                    case 40:
                        GoldCost = reader.ReadInt64();
                        break;
                    case 48:
                        GemCost = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            #endregion 默认值初始化赋值
        }
    }
    
    
}

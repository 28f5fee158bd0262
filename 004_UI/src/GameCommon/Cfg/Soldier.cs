/*
 * Loads the soldier table from Soldier.bytes. A singleton CSoldier holds the CSoldierCfg rows by
 * ID, five int-to-int lookup maps and four stored maximum values. Its constructor reads the
 * top-level message tag by tag, sets the starting size of Configs from the declared count, builds
 * every map from small key/value sub-messages and skips unknown tags. Each CSoldierCfg is decoded
 * from the same reader inside its entry's value block. It gathers six packed int lists in pooled
 * lists and turns them into arrays before the using blocks that hold those lists end. The static
 * accessors load the data on first use, Reload puts a new instance in place, and Name and Desc
 * fetch their text lazily from ID.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using GameCommon;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    /// <summary>
    /// 兵种配置
    /// </summary>
    public sealed class CSoldier : ConfigBase<CSoldier, CSoldierCfg, int>, IConfig<CSoldierCfg, int>
    {
        /// <summary>
        /// Instance and Reload pass this path to CreateInstance; FileName names the same file
        /// without the folder.
        /// </summary>
        public const string AssetPath = "Assets/Res/Config/ProtoGen/Soldier.bytes";
        public const string FileName = "Soldier.bytes";


        /// <summary>
        /// Declared number of rows. In this constructor it only sets the starting size of Configs
        /// and is not compared with the rows actually read.
        /// </summary>
        public int CfgCount { get; }

        /// <summary>
        /// ID → soldier row, filled from the repeated field 2 (tag 18).
        /// </summary>
        public IReadOnlyDictionary<int, CSoldierCfg> Configs { get; }

        /// <summary>
        /// Map from field 3 (tag 26). Like the other int maps here, an entry with a missing key or
        /// value contributes 0 in its place.
        /// </summary>
        public IReadOnlyDictionary<int, int> TypeMaxLevels { get; }

        /// <summary>
        /// Map from field 4 (tag 34), built the same way.
        /// </summary>
        public IReadOnlyDictionary<int, int> AdvantageTypes { get; }

        /// <summary>
        /// Map from field 5 (tag 42), built the same way.
        /// </summary>
        public IReadOnlyDictionary<int, int> AdvantageVals { get; }

        /// <summary>
        /// Map from field 6 (tag 50), built the same way.
        /// </summary>
        public IReadOnlyDictionary<int, int> SoldierType2ATKNumeric { get; }

        /// <summary>
        /// Map from field 7 (tag 58), built the same way.
        /// </summary>
        public IReadOnlyDictionary<int, int> SoldierType2DEFNumeric { get; }

        /// <summary>
        /// MaxAtk, MaxDef, MaxReputation and MaxWeight are stored values read from fields 8 to 11
        /// (tags 64 to 88). This code does not compute them from Configs, and each stays 0 if it is
        /// absent.
        /// </summary>
        public int MaxAtk { get; }

        public int MaxDef { get; }

        public int MaxReputation { get; }

        public int MaxWeight { get; }

        public CSoldier(CodedInputStream reader)
        {
            #region 默认值初始化赋值
            CfgCount = 0;
            // All six maps are created before parsing, so every map property is non-null, and
            // empty when the stream has no entries for it.
            var Configs_Temp = new Dictionary<int, CSoldierCfg>();
            var TypeMaxLevels_Temp = new Dictionary<int, int>();
            var AdvantageTypes_Temp = new Dictionary<int, int>();
            var AdvantageVals_Temp = new Dictionary<int, int>();
            var SoldierType2ATKNumeric_Temp = new Dictionary<int, int>();
            var SoldierType2DEFNumeric_Temp = new Dictionary<int, int>();
            MaxAtk = 0;
            MaxDef = 0;
            MaxReputation = 0;
            MaxWeight = 0;
            uint t;
            while ((t = reader.ReadTag()) != 0)
            {

                switch (t) 
                {
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // The dictionary is resized only when the count is positive and no row has
                        // been added yet. For example, a count of 200 read first gives a
                        // dictionary with room for 200; a count that arrives after some rows
                        // leaves the dictionary as it is.
                        if (CfgCount > 0 && Configs_Temp.Count == 0)
                        {
                            Configs_Temp = new Dictionary<int, CSoldierCfg>(CfgCount);
                        }
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {

                            // Entry defaults: a missing key becomes 0, and a missing value stores
                            // null.
                            int Configs_TempKey = 0;
                            CSoldierCfg Configs_TempVal = null;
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
                                            // The nested constructor reads the row up to the end
                                            // of its value block, and ReadMessageEnd then returns
                                            // the reader to this entry's loop.
                                            Configs_TempVal = new CSoldierCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Dictionary.Add throws on a repeated ID, which aborts loading of the
                            // whole table.
                            Configs_Temp.Add(Configs_TempKey, Configs_TempVal);

                            reader.ReadMessageEnd(false);
                        }
                        break;                
                    case 26:
                        if (reader.ReadMessageStart())
                        {

                            // Key is field 1 (tag 8) and value is field 2 (tag 16). For example,
                            // an entry with only a value of 30 is stored as 0 → 30.
                            int TypeMaxLevels_TempKey = 0;
                            int TypeMaxLevels_TempVal = 0;
                            uint t2;
                            while ((t2 = (reader.ReadTag())) != 0)
                            {            
                                switch (t2) 
                                {
                                    case 8:
                                        TypeMaxLevels_TempKey = reader.ReadInt32();
                                        break;
                                    case 16:
                                        TypeMaxLevels_TempVal = reader.ReadInt32();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // A repeated key throws ArgumentException.
                            TypeMaxLevels_Temp.Add(TypeMaxLevels_TempKey, TypeMaxLevels_TempVal);

                            reader.ReadMessageEnd(false);
                        }
                        break;                
                    case 34:
                        if (reader.ReadMessageStart())
                        {

                            int AdvantageTypes_TempKey = 0;
                            int AdvantageTypes_TempVal = 0;
                            uint t2;
                            while ((t2 = (reader.ReadTag())) != 0)
                            {            
                                switch (t2) 
                                {
                                    case 8:
                                        AdvantageTypes_TempKey = reader.ReadInt32();
                                        break;
                                    case 16:
                                        AdvantageTypes_TempVal = reader.ReadInt32();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // A repeated key throws, as in the other maps.
                            AdvantageTypes_Temp.Add(AdvantageTypes_TempKey, AdvantageTypes_TempVal);

                            reader.ReadMessageEnd(false);
                        }
                        break;                
                    case 42:
                        if (reader.ReadMessageStart())
                        {

                            int AdvantageVals_TempKey = 0;
                            int AdvantageVals_TempVal = 0;
                            uint t2;
                            while ((t2 = (reader.ReadTag())) != 0)
                            {            
                                switch (t2) 
                                {
                                    case 8:
                                        AdvantageVals_TempKey = reader.ReadInt32();
                                        break;
                                    case 16:
                                        AdvantageVals_TempVal = reader.ReadInt32();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // A repeated key throws, as in the other maps.
                            AdvantageVals_Temp.Add(AdvantageVals_TempKey, AdvantageVals_TempVal);

                            reader.ReadMessageEnd(false);
                        }
                        break;                
                    case 50:
                        if (reader.ReadMessageStart())
                        {

                            int SoldierType2ATKNumeric_TempKey = 0;
                            int SoldierType2ATKNumeric_TempVal = 0;
                            uint t2;
                            while ((t2 = (reader.ReadTag())) != 0)
                            {            
                                switch (t2) 
                                {
                                    case 8:
                                        SoldierType2ATKNumeric_TempKey = reader.ReadInt32();
                                        break;
                                    case 16:
                                        SoldierType2ATKNumeric_TempVal = reader.ReadInt32();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // A repeated key throws, as in the other maps.
                            SoldierType2ATKNumeric_Temp.Add(SoldierType2ATKNumeric_TempKey, SoldierType2ATKNumeric_TempVal);

                            reader.ReadMessageEnd(false);
                        }
                        break;                
                    case 58:
                        if (reader.ReadMessageStart())
                        {

                            int SoldierType2DEFNumeric_TempKey = 0;
                            int SoldierType2DEFNumeric_TempVal = 0;
                            uint t2;
                            while ((t2 = (reader.ReadTag())) != 0)
                            {            
                                switch (t2) 
                                {
                                    case 8:
                                        SoldierType2DEFNumeric_TempKey = reader.ReadInt32();
                                        break;
                                    case 16:
                                        SoldierType2DEFNumeric_TempVal = reader.ReadInt32();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // A repeated key throws, as in the other maps.
                            SoldierType2DEFNumeric_Temp.Add(SoldierType2DEFNumeric_TempKey, SoldierType2DEFNumeric_TempVal);

                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 64:
                        MaxAtk = reader.ReadInt32();
                        break;
                    case 72:
                        MaxDef = reader.ReadInt32();
                        break;
                    case 80:
                        MaxReputation = reader.ReadInt32();
                        break;
                    case 88:
                        MaxWeight = reader.ReadInt32();
                        break;
                    // Unhandled top-level tags are skipped whole, so the fields that follow still
                    // decode.
                    default:
                        reader.SkipLastField();
                        break;
                }
            }

            // The mutable dictionaries are exposed only through read-only interfaces.
            Configs = Configs_Temp;
            TypeMaxLevels = TypeMaxLevels_Temp;
            AdvantageTypes = AdvantageTypes_Temp;
            AdvantageVals = AdvantageVals_Temp;
            SoldierType2ATKNumeric = SoldierType2ATKNumeric_Temp;
            SoldierType2DEFNumeric = SoldierType2DEFNumeric_Temp;
            #endregion 默认值初始化赋值
        }
        
        private static CSoldier sInstance;
        /// <summary>
        /// Built from AssetPath on first access. Reload replaces it, but references already taken
        /// to the old instance or to its rows keep the old data.
        /// </summary>
        public static CSoldier Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        
        /// <summary>
        /// Returns null rather than throwing when the ID is missing, so callers have to check the
        /// result.
        /// </summary>
        public static CSoldierCfg I(int typeID)
        {
            if (Instance.Configs.TryGetValue(typeID, out var value))
                return value;
                
            return null;
        }
        
    
        /// <summary>
        /// Counts the decoded rows, which can differ from CfgCount.
        /// </summary>
        public static int Count => Instance.Configs.Count;
        
        /// <summary>
        /// Goes through Instance, so the first call loads the table.
        /// </summary>
        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }
        
        /// <summary>
        /// Always rebuilds from the asset; the next Instance access returns the new object.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }
    /// <summary>
    /// 兵种
    /// </summary>
    public sealed class CSoldierCfg : ICfgProtoBase
    {
        /// <summary>
        /// Fields 1 to 3 (tags 8, 16, 24) give ID, Type and Level.
        /// </summary>
        public int ID { get; }
        
        public int Type { get; }
        
        public int Level { get; }
        
        /// <summary>
        /// String fields 6 and 7 (tags 50 and 58); they are "" when absent.
        /// </summary>
        [ClientOnly]
        public string DKHeadIcon { get; }
        
        [ClientOnly]
        public string DKFullbody { get; }
        
        public int ATK { get; }
        
        public int DEF { get; }
        
        public int Weight { get; }
        
        /// <summary>
        /// ProduceItem and ProduceItemCount come from the separate packed fields 11 and 12. This
        /// decoder does not pair them or compare their lengths. CureItem/CureItemCount (fields 14
        /// and 15) and RecruitItem/RecruitCount (fields 18 and 19) follow the same pattern.
        /// </summary>
        public IReadOnlyList<int> ProduceItem { get; }
        
        public IReadOnlyList<int> ProduceItemCount { get; }
        
        /// <summary>
        /// ProduceTime, CureTime and RecruitTime are 64-bit and read with ReadInt64 from fields 13,
        /// 16 and 20.
        /// </summary>
        public long ProduceTime { get; }
        
        public IReadOnlyList<int> CureItem { get; }
        
        public IReadOnlyList<int> CureItemCount { get; }
        
        public long CureTime { get; }
        
        public int Reputation { get; }
        
        public IReadOnlyList<int> RecruitItem { get; }
        
        public IReadOnlyList<int> RecruitCount { get; }
        
        public long RecruitTime { get; }
        
        /// <summary>
        /// A float read from the fixed 32-bit field 21 (tag 173 = (21 &lt;&lt; 3) | 5), not from a
        /// varint.
        /// </summary>
        public float Salary { get; }
        
        /// <summary>
        /// Built from the entries of map field 22 (tag 178). It is empty, not null, when the field
        /// is absent.
        /// </summary>
        public IReadOnlyDictionary<int, int> AffixInfos { get; }
        
        /// <summary>
        /// Read from field 23 (tag 184); it is 0 when absent.
        /// </summary>
        public int PowerCap { get; }
        
        
        public CSoldierCfg(CodedInputStream reader)
        {
            #region 默认值初始化赋值
            // Strings start as "" so that a missing image field never reads as null.
            DKHeadIcon = "";
            DKFullbody = "";
            ID = 0;
            Type = 0;
            Level = 0;
            DKHeadIcon = "";
            DKFullbody = "";
            ATK = 0;
            DEF = 0;
            Weight = 0;

            // Six pooled lists, opened in pairs across three nested using scopes, collect the
            // packed fields. All of them are still open when the arrays are taken at the end of
            // the innermost block.
            using (GameCommon.Pool.ListPool<int>.Get(out var ProduceItem_Input))
            using (GameCommon.Pool.ListPool<int>.Get(out var ProduceItemCount_Input))
            {
                ProduceTime = 0L;

                using (GameCommon.Pool.ListPool<int>.Get(out var CureItem_Input))
                using (GameCommon.Pool.ListPool<int>.Get(out var CureItemCount_Input))
                {
                    CureTime = 0L;
                    Reputation = 0;
                    
                    using (GameCommon.Pool.ListPool<int>.Get(out var RecruitItem_Input))
                    using (GameCommon.Pool.ListPool<int>.Get(out var RecruitCount_Input))
                    {
                        RecruitTime = 0L;
                        Salary = 0f;
                        // Fresh dictionary rather than a pooled one, because it is stored directly
                        // in AffixInfos.
                        var AffixInfos_Temp = new Dictionary<int, int>();
                        PowerCap = 0;
                        uint t;
                        // Tags up to 24 are fields 1 to 3, and 50 and 58 are the string fields 6
                        // and 7. Fields 4 and 5 have no case and are skipped if present. Tags
                        // above 127, such as 128 or 184, still come back from ReadTag as a single
                        // uint.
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
                                    Level = reader.ReadInt32();
                                    break;
                                case 50:
                                    // Interning lets rows with the same image path share one
                                    // string instance.
                                    DKHeadIcon = string.Intern(reader.ReadString());
                                    break;
                                case 58:
                                    DKFullbody = string.Intern(reader.ReadString());
                                    break;
                                case 64:
                                    ATK = reader.ReadInt32();
                                    break;
                                case 72:
                                    DEF = reader.ReadInt32();
                                    break;
                                case 80:
                                    Weight = reader.ReadInt32();
                                    break;
                                case 90:
                                    // Packed ints are read until ReachedLimit reports the end of
                                    // the length-prefixed block, then ReadMessageEnd closes it. If
                                    // ReadMessageStart returns false, nothing is added for this
                                    // field.
                                    if (reader.ReadMessageStart())
                                    {
                                        while (!reader.ReachedLimit)
                                        {
                                            var ProduceItem_pooledValue = reader.ReadInt32();
                                            
                                            ProduceItem_Input.Add(ProduceItem_pooledValue);
                                        }
                                        reader.ReadMessageEnd(false);
                                    }
                                    break;
                                case 98:
                                    if (reader.ReadMessageStart())
                                    {
                                        while (!reader.ReachedLimit)
                                        {
                                            var ProduceItemCount_pooledValue = reader.ReadInt32();
                                            
                                            ProduceItemCount_Input.Add(ProduceItemCount_pooledValue);
                                        }
                                        reader.ReadMessageEnd(false);
                                    }
                                    break;
                                case 104:
                                    // Field 13 varint (tag 104 = (13 << 3) | 0), read as 64-bit.
                                    ProduceTime = reader.ReadInt64();
                                    break;
                                case 114:
                                    if (reader.ReadMessageStart())
                                    {
                                        while (!reader.ReachedLimit)
                                        {
                                            var CureItem_pooledValue = reader.ReadInt32();
                                            
                                            CureItem_Input.Add(CureItem_pooledValue);
                                        }
                                        reader.ReadMessageEnd(false);
                                    }
                                    break;
                                case 122:
                                    if (reader.ReadMessageStart())
                                    {
                                        while (!reader.ReachedLimit)
                                        {
                                            var CureItemCount_pooledValue = reader.ReadInt32();
                                            
                                            CureItemCount_Input.Add(CureItemCount_pooledValue);
                                        }
                                        reader.ReadMessageEnd(false);
                                    }
                                    break;
                                case 128:
                                    // Tag 128 is (16 << 3) | 0, the varint field 16.
                                    CureTime = reader.ReadInt64();
                                    break;
                                case 136:
                                    Reputation = reader.ReadInt32();
                                    break;
                                case 146:
                                    if (reader.ReadMessageStart())
                                    {
                                        while (!reader.ReachedLimit)
                                        {
                                            var RecruitItem_pooledValue = reader.ReadInt32();
                                            
                                            RecruitItem_Input.Add(RecruitItem_pooledValue);
                                        }
                                        reader.ReadMessageEnd(false);
                                    }
                                    break;
                                case 154:
                                    if (reader.ReadMessageStart())
                                    {
                                        while (!reader.ReachedLimit)
                                        {
                                            var RecruitCount_pooledValue = reader.ReadInt32();
                                            
                                            RecruitCount_Input.Add(RecruitCount_pooledValue);
                                        }
                                        reader.ReadMessageEnd(false);
                                    }
                                    break;
                                case 160:
                                    RecruitTime = reader.ReadInt64();
                                    break;
                                case 173:
                                    // ReadFloat takes the four fixed bytes that wire type 5
                                    // carries.
                                    Salary = reader.ReadFloat();
                                    break;
                                case 178:
                                    // Each affix entry is a sub-message with the key in field 1
                                    // and the value in field 2; either one defaults to 0 when
                                    // missing.
                                    if (reader.ReadMessageStart())
                                    {

                                        int AffixInfos_TempKey = 0;
                                        int AffixInfos_TempVal = 0;
                                        uint t2;
                                        while ((t2 = (reader.ReadTag())) != 0)
                                        {            
                                            switch (t2) 
                                            {
                                                case 8:
                                                    AffixInfos_TempKey = reader.ReadInt32();
                                                    break;
                                                case 16:
                                                    AffixInfos_TempVal = reader.ReadInt32();
                                                    break;
                                                default:
                                                    reader.SkipLastField();
                                                    break;
                                            }
                                        }
                                        // A repeated affix key makes Add throw, which aborts the
                                        // row and with it the whole table load.
                                        AffixInfos_Temp.Add(AffixInfos_TempKey, AffixInfos_TempVal);

                                        reader.ReadMessageEnd(false);
                                    }
                                    break;
                                case 184:
                                    PowerCap = reader.ReadInt32();
                                    break;
                                // Tags with no case, including those of fields 4 and 5, are
                                // skipped whole.
                                default:
                                    reader.SkipLastField();
                                    break;
                            }
                        }

                        // Each array is taken while its pooled list is still inside its using
                        // block, and an absent field gives an empty array.
                        ProduceItem = ProduceItem_Input.ToArray();
                        ProduceItemCount = ProduceItemCount_Input.ToArray();
                        CureItem = CureItem_Input.ToArray();
                        CureItemCount = CureItemCount_Input.ToArray();
                        RecruitItem = RecruitItem_Input.ToArray();
                        RecruitCount = RecruitCount_Input.ToArray();
                        // The dictionary is handed over directly and is exposed only as a
                        // read-only interface.
                        AffixInfos = AffixInfos_Temp;
                    }                   
                }
            }
            #endregion 默认值初始化赋值
        }
        
        /// <summary>
        /// Cache behind Name; null means the text has not been fetched yet.
        /// </summary>
        private string mName;
        
        /// <summary>
        /// Built lazily from ID: ID 205 gives the key TXT_Soldier_Name_205 for CfgHelper. A null
        /// result is not cached, so the next read repeats the lookup.
        /// </summary>
        public string Name
        {
            get
            {
                if (mName == null)
                    mName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_Soldier_Name_{ID}"));
                return mName;
            }
        }
        
        /// <summary>
        /// Cache behind Desc; null means the text has not been fetched yet.
        /// </summary>
        private string mDesc;
        
        /// <summary>
        /// Same pattern as Name, using the key TXT_Soldier_Desc_{ID}.
        /// </summary>
        public string Desc
        {
            get
            {
                if (mDesc == null)
                    mDesc = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_Soldier_Desc_{ID}"));
                return mDesc;
            }
        }
        
    }
    
    
}

/*
 * Loads the troop configuration table from a protobuf stream into an int-keyed read-only
 * dictionary and serves it through a lazily created static instance. The constructor reads an
 * optional count and a sequence of key/record entries. I, Count and ContainsKey all go through
 * Instance, which loads AssetPath via CreateInstance on first use, and Reload replaces it.
 */
namespace GameCommon.Cfg
{
    using System.Collections.Generic;
    using GARBEZO;
    using GARBEZO.Google.Protobuf;
    using GameCommon;
    using GameCommon.Pool;
    using Cfg;
    
    public sealed class CUnitConfigTroop : ConfigBase<CUnitConfigTroop,CUnitConfigTroopCfg,int>, IConfig<CUnitConfigTroopCfg, int>
    {
        public int CfgCount { get; private set; }
        public IReadOnlyDictionary<int,CUnitConfigTroopCfg> Configs { get; private set; }
        
        public CUnitConfigTroop(CodedInputStream reader)
        {
            CfgCount = 0;
            var configs = new Dictionary<int,CUnitConfigTroopCfg>();
            for (uint tag; (tag = reader.ReadTag()) != 0;)
            {
                switch (tag)
                {
                    // The count only presizes the dictionary, and only when it is positive and
                    // arrives before any entry.
                    case 8 /*FieldNumber 1*/ : { CfgCount = reader.ReadInt32(); if (CfgCount > 0 && configs.Count == 0) { configs = new Dictionary<int,CUnitConfigTroopCfg>(CfgCount); } break; }
                    case 18 /*FieldNumber 2*/ :
                    {
                        // Entry message layout: field 1 holds the key and field 2 the nested
                        // CUnitConfigTroopCfg. A missing key becomes 0, and a missing record is
                        // stored as null.
                        if (reader.ReadMessageStart())
                        {
                            int key = 0;
                            CUnitConfigTroopCfg value = null;
                            for (uint entryTag; (entryTag = reader.ReadTag()) != 0;)
                            {
                                switch (entryTag)
                                {
                                    case 8 /*FieldNumber 1*/ : { key = reader.ReadInt32(); break; }
                                    case 18 /*FieldNumber 2*/ :
                                    {
                                        if (reader.ReadMessageStart())
                                        {
                                            value = new CUnitConfigTroopCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    }
                                    default : { reader.SkipLastField(); break; }
                                }
                            }
                            // A repeated key throws from Dictionary.Add and aborts the load.
                            configs.Add(key,value);
                            reader.ReadMessageEnd(false); // Dict
                        }
                        break;
                    }
                    default : { reader.SkipLastField(); break; }
                }
            }
            
            Configs = configs;
        }
        public const string AssetPath = "Assets/Res/Config/ProtoGen/UnitConfigTroop.bytes";
        public const string FileName = "UnitConfigTroop.bytes";
        private static CUnitConfigTroop sInstance;
        public static CUnitConfigTroop Instance
        {
            get
            {
                return sInstance ??= CreateInstance(AssetPath);
            }
        }
        public static CUnitConfigTroopCfg I(int typeID)
        {
            // Absent ids give null, so callers must check the result before use.
            return Instance.Configs.TryGetValue(typeID, out var config) ? config : null;
        }
        public static int Count
        {
            get
            {
                return Instance.Configs.Count;
            }
        }
        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }
        public static void Reload()
        {
            // Takes effect for later Instance reads. References obtained earlier still see the old
            // table.
            sInstance = CreateInstance(AssetPath);
        }
        
    }
}

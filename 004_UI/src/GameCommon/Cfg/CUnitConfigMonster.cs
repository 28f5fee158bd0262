/*
 * Loads the whole monster configuration table from a protobuf stream and serves it through a
 * lazily created static instance. The constructor reads a record count, a map of monster records
 * keyed by int, a second int-to-int map and a packed int list, then stores them in read-only
 * properties. I, Count and ContainsKey all go through Instance, so the first of them loads the
 * asset at AssetPath via CreateInstance. Reload swaps in a freshly loaded table.
 */
namespace GameCommon.Cfg
{
    using System.Collections.Generic;
    using GARBEZO;
    using GARBEZO.Google.Protobuf;
    using GameCommon;
    using GameCommon.Pool;
    using Cfg;
    
    public sealed class CUnitConfigMonster : ConfigBase<CUnitConfigMonster,CUnitConfigMonsterCfg,int>, IConfig<CUnitConfigMonsterCfg, int>
    {
        public int CfgCount { get; private set; }
        public IReadOnlyDictionary<int,CUnitConfigMonsterCfg> Configs { get; private set; }
        public IReadOnlyDictionary<int,int> RallyLevelToMonsterID { get; private set; }
        public IReadOnlyList<int> ArenaRobotIDs { get; private set; }
        
        public CUnitConfigMonster(CodedInputStream reader)
        {
            CfgCount = 0;
            var configs = new Dictionary<int,CUnitConfigMonsterCfg>();
            var rallyLevelToMonsterID = new Dictionary<int,int>();
            // The pooled list handle is disposed when the constructor returns, so the list is only
            // a scratch buffer; ArenaRobotIDs receives the array made by ToArray.
            using var __array5 = ListPool<int>.Get(out var arenaRobotIDs);
            for (uint tag; (tag = reader.ReadTag()) != 0;)
            {
                switch (tag)
                {
                    // CfgCount only presizes the dictionary, and only when it is positive and no
                    // entry has been added yet. If it arrives after entries, the existing
                    // dictionary is kept. It is never compared with the number of entries actually
                    // read.
                    case 8 /*FieldNumber 1*/ : { CfgCount = reader.ReadInt32(); if (CfgCount > 0 && configs.Count == 0) { configs = new Dictionary<int,CUnitConfigMonsterCfg>(CfgCount); } break; }
                    case 18 /*FieldNumber 2*/ :
                    {
                        // Each map entry is a nested message with the key in field 1 and the value
                        // in field 2. A missing key defaults to 0, and a missing value leaves null
                        // in the table.
                        if (reader.ReadMessageStart())
                        {
                            int key = 0;
                            CUnitConfigMonsterCfg value = null;
                            for (uint entryTag; (entryTag = reader.ReadTag()) != 0;)
                            {
                                switch (entryTag)
                                {
                                    case 8 /*FieldNumber 1*/ : { key = reader.ReadInt32(); break; }
                                    case 18 /*FieldNumber 2*/ :
                                    {
                                        if (reader.ReadMessageStart())
                                        {
                                            // The record constructor reads until ReadTag returns 0
                                            // at the nested limit. ReadMessageEnd then closes that
                                            // limit before the entry loop continues.
                                            value = new CUnitConfigMonsterCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    }
                                    default : { reader.SkipLastField(); break; }
                                }
                            }
                            // Dictionary.Add throws on a repeated key, so two entries with the
                            // same key abort the whole load.
                            configs.Add(key,value);
                            reader.ReadMessageEnd(false); // Dict
                        }
                        break;
                    }
                    case 26 /*FieldNumber 3*/ :
                    {
                        if (reader.ReadMessageStart())
                        {
                            int arg1 = 0, arg2 = 0;
                            for (uint entryTag; (entryTag = reader.ReadTag()) != 0;)
                            {
                                switch (entryTag)
                                {
                                    case 8 /*FieldNumber 1*/ : { arg1 = reader.ReadInt32(); break; }
                                    case 16 /*FieldNumber 2*/ : { arg2 = reader.ReadInt32(); break; }
                                    default : { reader.SkipLastField(); break; }
                                }
                            }
                            // This uses the same entry layout as field 2, but both sides are
                            // varints. A repeated level throws here too.
                            rallyLevelToMonsterID.Add(arg1, arg2);
                            reader.ReadMessageEnd(false); // Dict
                        }
                        break;
                    }
                    case 34 /*FieldNumber 4*/ :
                    {
                        if (reader.ReadMessageStart())
                        {
                            // Field 4 is packed (34 = 4<<3|2): one length-delimited block of
                            // consecutive varints, read until the block's limit. Repeated blocks
                            // append to the same list.
                            while (!reader.ReachedLimit)
                            {
                                int Kv = reader.ReadInt32();
                            arenaRobotIDs.Add(Kv);
                            }
                            
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    default : { reader.SkipLastField(); break; }
                }
            }
            
            Configs = configs;
            RallyLevelToMonsterID = rallyLevelToMonsterID;
            ArenaRobotIDs = arenaRobotIDs.ToArray();
        }
        public const string AssetPath = "Assets/Res/Config/ProtoGen/UnitConfigMonster.bytes";
        public const string FileName = "UnitConfigMonster.bytes";
        private static CUnitConfigMonster sInstance;
        public static CUnitConfigMonster Instance
        {
            get
            {
                // ??= loads the table once, on first access. Every later call returns the cached
                // table until Reload replaces it.
                return sInstance ??= CreateInstance(AssetPath);
            }
        }
        public static CUnitConfigMonsterCfg I(int typeID)
        {
            // Returns null instead of throwing when the id is absent.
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
            // Later Instance reads see the new table. References taken earlier, such as an old
            // Configs, keep pointing at the previous data.
            sInstance = CreateInstance(AssetPath);
        }
        
    }
}

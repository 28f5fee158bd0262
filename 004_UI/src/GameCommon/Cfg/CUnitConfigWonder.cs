/*
 * Loads the wonder configuration table from a protobuf stream: a count, int-keyed wonder records,
 * two packed int lists and a single int, stored in read-only properties. Access goes through the
 * static Instance, loaded from AssetPath via CreateInstance on first use. I, Count and ContainsKey
 * all trigger that load, and Reload replaces the cached table.
 */
namespace GameCommon.Cfg
{
    using System.Collections.Generic;
    using GARBEZO;
    using GARBEZO.Google.Protobuf;
    using GameCommon;
    using GameCommon.Pool;
    using Cfg;
    
    public sealed class CUnitConfigWonder : ConfigBase<CUnitConfigWonder,CUnitConfigWonderCfg,int>, IConfig<CUnitConfigWonderCfg, int>
    {
        public int CfgCount { get; private set; }
        public IReadOnlyDictionary<int,CUnitConfigWonderCfg> Configs { get; private set; }
        public IReadOnlyList<int> TimeSignUpIds { get; private set; }
        public IReadOnlyList<int> SortedIds { get; private set; }
        public int CenterWonderTypeId { get; private set; }
        
        public CUnitConfigWonder(CodedInputStream reader)
        {
            CfgCount = 0;
            var configs = new Dictionary<int,CUnitConfigWonderCfg>();
            // Pooled lists collect the packed ids during parsing. They are disposed when the
            // constructor returns, after ToArray has copied them out.
            using var __array2 = ListPool<int>.Get(out var timeSignUpIds);
            using var __array3 = ListPool<int>.Get(out var sortedIds);
            CenterWonderTypeId = 0;
            for (uint tag; (tag = reader.ReadTag()) != 0;)
            {
                switch (tag)
                {
                    // Presizing happens only when the count is positive and no entry has been
                    // added yet. The count is not compared with the entries actually read.
                    case 8 /*FieldNumber 1*/ : { CfgCount = reader.ReadInt32(); if (CfgCount > 0 && configs.Count == 0) { configs = new Dictionary<int,CUnitConfigWonderCfg>(CfgCount); } break; }
                    case 18 /*FieldNumber 2*/ :
                    {
                        // Entry layout: the key is in field 1 and the nested record in field 2. A
                        // missing key gives 0, and a missing record stores null.
                        if (reader.ReadMessageStart())
                        {
                            int key = 0;
                            CUnitConfigWonderCfg value = null;
                            for (uint entryTag; (entryTag = reader.ReadTag()) != 0;)
                            {
                                switch (entryTag)
                                {
                                    case 8 /*FieldNumber 1*/ : { key = reader.ReadInt32(); break; }
                                    case 18 /*FieldNumber 2*/ :
                                    {
                                        if (reader.ReadMessageStart())
                                        {
                                            // The record reads up to the nested limit, where
                                            // ReadTag returns 0. ReadMessageEnd then closes that
                                            // limit so the entry loop can continue.
                                            value = new CUnitConfigWonderCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    }
                                    default : { reader.SkipLastField(); break; }
                                }
                            }
                            // A duplicate key throws from Dictionary.Add, and the whole table
                            // fails to load.
                            configs.Add(key,value);
                            reader.ReadMessageEnd(false); // Dict
                        }
                        break;
                    }
                    case 26 /*FieldNumber 3*/ :
                    {
                        // This packed block of varints (26 = 3<<3|2) is read until its limit, and
                        // repeated blocks append to the list.
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                int Kv = reader.ReadInt32();
                            timeSignUpIds.Add(Kv);
                            }
                            
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 34 /*FieldNumber 4*/ :
                    {
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                int Kv = reader.ReadInt32();
                            // Ids keep the order they appear in the data; nothing here sorts them.
                            sortedIds.Add(Kv);
                            }
                            
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    // Stays 0 when field 5 is absent.
                    case 40 /*FieldNumber 5*/ : { CenterWonderTypeId = reader.ReadInt32(); break; }
                    default : { reader.SkipLastField(); break; }
                }
            }
            
            Configs = configs;
            TimeSignUpIds = timeSignUpIds.ToArray();
            SortedIds = sortedIds.ToArray();
        }
        public const string AssetPath = "Assets/Res/Config/ProtoGen/UnitConfigWonder.bytes";
        public const string FileName = "UnitConfigWonder.bytes";
        private static CUnitConfigWonder sInstance;
        public static CUnitConfigWonder Instance
        {
            get
            {
                return sInstance ??= CreateInstance(AssetPath);
            }
        }
        public static CUnitConfigWonderCfg I(int typeID)
        {
            // Returns null for unknown ids.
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
            // Later Instance reads see the reloaded table, while references already taken keep the
            // old one.
            sInstance = CreateInstance(AssetPath);
        }
        
    }
}

/*
 * Builds one city unit's configuration record from a protobuf-encoded stream and exposes it
 * read-only through IUnitConfigBase. The constructor resets every property to its default, then
 * reads tagged fields until ReadTag returns 0, so any field absent from the data keeps 0 or the
 * empty string. Name is resolved lazily from the ID on first access and cached. UnitType is
 * computed from BuildingType on every read.
 */
namespace GameCommon.Cfg
{
    using GARBEZO;
    using GARBEZO.Google.Protobuf;
    using GameCommon;
    using GameCommon.Pool;
    using Cfg;
    
    public sealed class CUnitConfigCityCfg : ICfgProtoBase, IUnitConfigBase
    {
        public int ID { get; private set; }
        public int BuildingType { get; private set; }
        public int CollideRadius { get; private set; }
        public int OccupyRadius { get; private set; }
        public string DKPrefab { get; private set; } = "";
        [ClientOnly]
        public string DKHead { get; private set; } = "";
        public int AttackMin { get; private set; }
        public int AttackProp { get; private set; }
        public long DamageInterval { get; private set; }
        [ClientOnly]
        public int RuleTipsID { get; private set; }
        [ClientOnly]
        public string RuleTipsBtn { get; private set; } = "";
        [ClientOnly]
        public string Effect { get; private set; } = "";
        [ClientOnly]
        public string AttackEffect { get; private set; } = "";
        
        /// <summary>
        /// ReadTag returning 0 ends the loop, either at the end of the stream or at a limit the
        /// caller has pushed for a nested message.
        /// </summary>
        public CUnitConfigCityCfg(CodedInputStream reader)
        {
            ID = 0;
            BuildingType = 0;
            CollideRadius = 0;
            OccupyRadius = 0;
            DKPrefab = "";
            DKHead = "";
            AttackMin = 0;
            AttackProp = 0;
            DamageInterval = 0L;
            RuleTipsID = 0;
            RuleTipsBtn = "";
            Effect = "";
            AttackEffect = "";
            // Each case value is a protobuf tag, the field number shifted left by 3 plus the wire
            // type: 8 is field 1 varint (1<<3|0) and 42 is field 5 length-delimited (5<<3|2). A
            // field that arrives with another wire type gets a different tag and falls to the
            // default branch.
            for (uint tag; (tag = reader.ReadTag()) != 0;)
            {
                switch (tag)
                {
                    case 8 /*FieldNumber 1*/ : { ID = reader.ReadInt32(); break; }
                    case 16 /*FieldNumber 2*/ : { BuildingType = reader.ReadInt32(); break; }
                    case 24 /*FieldNumber 3*/ : { CollideRadius = reader.ReadInt32(); break; }
                    case 32 /*FieldNumber 4*/ : { OccupyRadius = reader.ReadInt32(); break; }
                    // Interning lets equal strings from many records share one instance.
                    case 42 /*FieldNumber 5*/ : { DKPrefab = string.Intern(reader.ReadString()); break; }
                    case 58 /*FieldNumber 7*/ : { DKHead = string.Intern(reader.ReadString()); break; }
                    case 64 /*FieldNumber 8*/ : { AttackMin = reader.ReadInt32(); break; }
                    case 72 /*FieldNumber 9*/ : { AttackProp = reader.ReadInt32(); break; }
                    case 80 /*FieldNumber 10*/ : { DamageInterval = reader.ReadInt64(); break; }
                    case 88 /*FieldNumber 11*/ : { RuleTipsID = reader.ReadInt32(); break; }
                    case 98 /*FieldNumber 12*/ : { RuleTipsBtn = string.Intern(reader.ReadString()); break; }
                    case 106 /*FieldNumber 13*/ : { Effect = string.Intern(reader.ReadString()); break; }
                    case 114 /*FieldNumber 14*/ : { AttackEffect = string.Intern(reader.ReadString()); break; }
                    // Unhandled tags are skipped rather than failing, so data with extra fields
                    // still loads.
                    default : { reader.SkipLastField(); break; }
                }
            }
        }
        
        private string mName;
        /// <summary>Name</summary>
        public string Name
        {
            get
            {
                if (mName == null)
                {
                    // The key embeds the ID, e.g. ID 1005 gives TXT_UnitConfigCity_Name_1005. The
                    // converted result is stored in mName, so later reads skip the lookup.
                    mName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_UnitConfigCity_Name_{ID}"));
                }

                return mName;
            }
        }
        /// <summary>UnitType</summary>
        public int UnitType
        {
            get
            {
                // Not cached, so the mapping runs on each read. Example: BuildingType 2 returns
                // 12, and BuildingType 10 returns 100.
                switch (BuildingType)
                {
                    case 1: return 2;
                    case 2: return 12;
                    case 3: return 3;
                    case 4: return 4;
                    case 5: return 18;
                    case 6: return 19;
                    case 7: return 20;
                    case 8: return 21;
                    case 9: return 22;
                    case 10: return 100;
                    default:
                    {
                        // An unmapped type, including 0 from a record without field 2, goes to the
                        // Error call (skipped when D.I is null) and yields 0 instead of throwing.
                        D.I?.Error($"CUnitConfigCityCfg.UnitType: unknown building type {BuildingType} in city config {ID}", true);
                        return 0;
                    }
                }
            }
        }
        /// <summary>Desc</summary>
        public string Desc
        {
            get
            {
                return "";
            }
        }
        
    }
}

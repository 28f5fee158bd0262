/*
 * Reads one troop record's ID, radii, prefab and head strings and type from a protobuf stream,
 * leaving absent fields at 0 or empty. It exposes a lazily cached Name and a constant UnitType
 * through IUnitConfigBase.
 */
namespace GameCommon.Cfg
{
    using System;
    using GARBEZO;
    using GARBEZO.Google.Protobuf;
    using GameCommon;
    using GameCommon.Pool;
    using Cfg;
    
    public sealed class CUnitConfigTroopCfg : ICfgProtoBase, IUnitConfigBase
    {
        public int ID { get; private set; }
        public int CollideRadius { get; private set; }
        public int OccupyRadius { get; private set; }
        public string DKPrefab { get; private set; } = "";
        public int Type { get; private set; }
        public string DKHead { get; private set; } = "";
        public string Desc { get; private set; } = "";
        
        public CUnitConfigTroopCfg(CodedInputStream reader)
        {
            ID = 0;
            CollideRadius = 0;
            OccupyRadius = 0;
            DKPrefab = "";
            Type = 0;
            DKHead = "";
            for (uint tag; (tag = reader.ReadTag()) != 0;)
            {
                switch (tag)
                {
                    case 8 /*FieldNumber 1*/ : { ID = reader.ReadInt32(); break; }
                    case 16 /*FieldNumber 2*/ : { CollideRadius = reader.ReadInt32(); break; }
                    case 24 /*FieldNumber 3*/ : { OccupyRadius = reader.ReadInt32(); break; }
                    case 34 /*FieldNumber 4*/ : { DKPrefab = string.Intern(reader.ReadString()); break; }
                    // Tag 48 is field 6 as a varint. Field numbers without a case here go to
                    // SkipLastField.
                    case 48 /*FieldNumber 6*/ : { Type = reader.ReadInt32(); break; }
                    case 58 /*FieldNumber 7*/ : { DKHead = string.Intern(reader.ReadString()); break; }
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
                    // Built once from the ID, e.g. ID 3 gives TXT_UnitConfigTroop_Name_3, then
                    // reused from mName.
                    mName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_UnitConfigTroop_Name_{ID}"));
                }

                return mName;
            }
        }
        /// <summary>UnitType</summary>
        public int UnitType
        {
            get
            {
                // Every troop record reports this same unit type, whatever its Type.
                return 7;
            }
        }
        
    }
}

/*
 * Parses one wonder record from a protobuf stream into scalar ints and longs, interned strings,
 * three packed int lists and one packed float list. Every property is reset before the single read
 * loop, so absent fields stay 0, empty or an empty array. Repeated values are buffered in pooled
 * lists and turned into arrays once the loop ends. Name is resolved from the ID on first access
 * and cached, while UnitType and Desc are the same for every record.
 */
namespace GameCommon.Cfg
{
    using System;
    using System.Collections.Generic;
    using GARBEZO;
    using GARBEZO.Google.Protobuf;
    using GameCommon;
    using GameCommon.Pool;
    using Cfg;
    
    public sealed class CUnitConfigWonderCfg : ICfgProtoBase, IUnitConfigBase
    {
        public int ID { get; private set; }
        public int Type { get; private set; }
        public int CollideRadius { get; private set; }
        public int OccupyRadius { get; private set; }
        public string DKPrefab { get; private set; } = "";
        public int Lv { get; private set; }
        [ClientOnly]
        public string DKHead { get; private set; } = "";
        public IReadOnlyList<int> NpcID { get; private set; }
        public IReadOnlyList<float> NpcLocation { get; private set; }
        public int TimeSignUp { get; private set; }
        public int MapMark { get; private set; }
        public int TimeSignUpAfter { get; private set; }
        public long BattleStartTime { get; private set; }
        public long TimeBattle { get; private set; }
        public long OccupyTime { get; private set; }
        public int Rank { get; private set; }
        public int ActvID { get; private set; }
        public IReadOnlyList<int> CaptureEffect { get; private set; }
        [ClientOnly]
        public IReadOnlyList<int> Rule { get; private set; }
        [ClientOnly]
        public int Order { get; private set; }
        [ClientOnly]
        public string DKWorldMapHead { get; private set; } = "";
        
        public CUnitConfigWonderCfg(CodedInputStream reader)
        {
            DKPrefab = "";
            DKHead = "";
            DKWorldMapHead = "";
            ID = 0;
            Type = 0;
            CollideRadius = 0;
            OccupyRadius = 0;
            DKPrefab = "";
            Lv = 0;
            DKHead = "";
            // The pooled list handles are disposed at the end of the constructor, so only the
            // arrays built from them after the loop remain.
            using var __array13 = ListPool<int>.Get(out var npcID);
            using var __array24 = ListPool<float>.Get(out var npcLocation);
            TimeSignUp = 0;
            MapMark = 0;
            TimeSignUpAfter = 0;
            BattleStartTime = 0L;
            TimeBattle = 0L;
            OccupyTime = 0L;
            Rank = 0;
            ActvID = 0;
            using var __array35 = ListPool<int>.Get(out var captureEffect);
            using var __array46 = ListPool<int>.Get(out var rule);
            Order = 0;
            DKWorldMapHead = "";
            // Tags above 127, such as 128 (field 16, varint), take two bytes on the wire. ReadTag
            // yields the decoded number, so the cases compare against the full value.
            for (uint tag; (tag = reader.ReadTag()) != 0;)
            {
                switch (tag)
                {
                    case 8 /*FieldNumber 1*/ : { ID = reader.ReadInt32(); break; }
                    case 24 /*FieldNumber 3*/ : { Type = reader.ReadInt32(); break; }
                    case 32 /*FieldNumber 4*/ : { CollideRadius = reader.ReadInt32(); break; }
                    case 40 /*FieldNumber 5*/ : { OccupyRadius = reader.ReadInt32(); break; }
                    case 50 /*FieldNumber 6*/ : { DKPrefab = string.Intern(reader.ReadString()); break; }
                    case 56 /*FieldNumber 7*/ : { Lv = reader.ReadInt32(); break; }
                    case 66 /*FieldNumber 8*/ : { DKHead = string.Intern(reader.ReadString()); break; }
                    case 82 /*FieldNumber 10*/ :
                    {
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                int Kv = reader.ReadInt32();
                            npcID.Add(Kv);
                            }
                            
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    // Floats are packed as fixed 4-byte values (tag 90 = 11<<3|2). ReadFloat
                    // consumes 4 bytes per item until the block limit, so a 12-byte block yields 3
                    // floats.
                    case 90 /*FieldNumber 11*/ :
                    {
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                float Kv = reader.ReadFloat();
                            npcLocation.Add(Kv);
                            }
                            
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 96 /*FieldNumber 12*/ : { TimeSignUp = reader.ReadInt32(); break; }
                    case 104 /*FieldNumber 13*/ : { MapMark = reader.ReadInt32(); break; }
                    case 112 /*FieldNumber 14*/ : { TimeSignUpAfter = reader.ReadInt32(); break; }
                    // BattleStartTime, TimeBattle and OccupyTime are read as 64-bit varints. This
                    // code does not fix their units.
                    case 120 /*FieldNumber 15*/ : { BattleStartTime = reader.ReadInt64(); break; }
                    case 128 /*FieldNumber 16*/ : { TimeBattle = reader.ReadInt64(); break; }
                    case 136 /*FieldNumber 17*/ : { OccupyTime = reader.ReadInt64(); break; }
                    case 144 /*FieldNumber 18*/ : { Rank = reader.ReadInt32(); break; }
                    case 152 /*FieldNumber 19*/ : { ActvID = reader.ReadInt32(); break; }
                    // CaptureEffect and Rule follow the same packed pattern, with values appended
                    // across repeated blocks in stream order.
                    case 162 /*FieldNumber 20*/ :
                    {
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                int Kv = reader.ReadInt32();
                            captureEffect.Add(Kv);
                            }
                            
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 170 /*FieldNumber 21*/ :
                    {
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                int Kv = reader.ReadInt32();
                            rule.Add(Kv);
                            }
                            
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 176 /*FieldNumber 22*/ : { Order = reader.ReadInt32(); break; }
                    case 186 /*FieldNumber 23*/ : { DKWorldMapHead = string.Intern(reader.ReadString()); break; }
                    default : { reader.SkipLastField(); break; }
                }
            }
            
            // Conversion runs before the pooled handles are disposed. An absent field leaves an
            // empty array, never null.
            NpcID = npcID.ToArray();
            NpcLocation = npcLocation.ToArray();
            CaptureEffect = captureEffect.ToArray();
            Rule = rule.ToArray();
        }
        
        private string mName;
        /// <summary>Name</summary>
        public string Name
        {
            get
            {
                if (mName == null)
                {
                    // For example, ID 7 gives the key TXT_UnitConfigWonder_Name_7, and the
                    // converted text is cached in mName.
                    mName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_UnitConfigWonder_Name_{ID}"));
                }

                return mName;
            }
        }
        /// <summary>UnitType</summary>
        public int UnitType
        {
            get
            {
                // Every wonder record reports unit type 5, whatever its Type or Lv.
                return 5;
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

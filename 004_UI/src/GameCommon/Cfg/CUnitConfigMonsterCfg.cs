/*
 * Parses one monster record from a protobuf stream into read-only scalars, int lists and two
 * int-to-int maps, and exposes it through IUnitConfigBase. Scalars are reset first, so any field
 * absent from the data keeps its default. During the single read loop, repeated fields are
 * gathered in pooled lists and copied to arrays at the end, while the two maps are filled
 * directly. Name is looked up lazily from the ID and cached. UnitType is derived from MonsterType
 * on each read and throws for types it does not map.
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
    
    public sealed class CUnitConfigMonsterCfg : ICfgProtoBase, IUnitConfigBase
    {
        public int ID { get; private set; }
        public int MonsterType { get; private set; }
        public int CollideRadius { get; private set; }
        public int OccupyRadius { get; private set; }
        public int Level { get; private set; }
        public string DKPrefab { get; private set; } = "";
        [ClientOnly]
        public string DKHead { get; private set; } = "";
        public int BaseDmg { get; private set; }
        public int Power { get; private set; }
        public int Reward { get; private set; }
        [ClientOnly]
        public IReadOnlyList<int> Rule { get; private set; }
        public IReadOnlyList<int> Damage { get; private set; }
        public bool IgnoreUlt { get; private set; }
        public int AttackType { get; private set; }
        public IReadOnlyList<int> TeamReward { get; private set; }
        public IReadOnlyList<int> Skill { get; private set; }
        public IReadOnlyDictionary<int,int> Soldiers { get; private set; }
        public IReadOnlyDictionary<int,int> AffixInfos { get; private set; }
        
        public CUnitConfigMonsterCfg(CodedInputStream reader)
        {
            DKPrefab = "";
            DKHead = "";
            ID = 0;
            MonsterType = 0;
            CollideRadius = 0;
            OccupyRadius = 0;
            Level = 0;
            DKPrefab = "";
            DKHead = "";
            BaseDmg = 0;
            Power = 0;
            Reward = 0;
            // These pooled handles are disposed when the constructor returns. The properties keep
            // only the arrays made from the lists after the loop.
            using var __array11 = ListPool<int>.Get(out var rule);
            using var __array22 = ListPool<int>.Get(out var damage);
            IgnoreUlt = false;
            AttackType = 0;
            using var __array33 = ListPool<int>.Get(out var teamReward);
            using var __array44 = ListPool<int>.Get(out var skill);
            var soldiers = new Dictionary<int,int>();
            var affixInfos = new Dictionary<int,int>();
            // Tags of field 16 and above take two bytes on the wire, but ReadTag returns the
            // decoded value, e.g. 130 = 16<<3|2 for the packed TeamReward block.
            for (uint tag; (tag = reader.ReadTag()) != 0;)
            {
                switch (tag)
                {
                    case 8 /*FieldNumber 1*/ : { ID = reader.ReadInt32(); break; }
                    case 16 /*FieldNumber 2*/ : { MonsterType = reader.ReadInt32(); break; }
                    // A scalar tag sets its field whenever it appears in the stream. A repeated
                    // scalar tag overwrites the earlier value.
                    case 32 /*FieldNumber 4*/ : { CollideRadius = reader.ReadInt32(); break; }
                    case 40 /*FieldNumber 5*/ : { OccupyRadius = reader.ReadInt32(); break; }
                    case 48 /*FieldNumber 6*/ : { Level = reader.ReadInt32(); break; }
                    case 58 /*FieldNumber 7*/ : { DKPrefab = string.Intern(reader.ReadString()); break; }
                    case 66 /*FieldNumber 8*/ : { DKHead = string.Intern(reader.ReadString()); break; }
                    case 72 /*FieldNumber 9*/ : { BaseDmg = reader.ReadInt32(); break; }
                    case 80 /*FieldNumber 10*/ : { Power = reader.ReadInt32(); break; }
                    case 88 /*FieldNumber 11*/ : { Reward = reader.ReadInt32(); break; }
                    // A packed repeated int is one length-delimited block of varints, read until
                    // its limit. If the block appears more than once, values are appended, so the
                    // list holds all of them in stream order.
                    case 98 /*FieldNumber 12*/ :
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
                    case 106 /*FieldNumber 13*/ :
                    {
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                int Kv = reader.ReadInt32();
                            damage.Add(Kv);
                            }
                            
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    // Tag 112 is field 14 with wire type 0, and ReadBool reads that varint.
                    case 112 /*FieldNumber 14*/ : { IgnoreUlt = reader.ReadBool(); break; }
                    case 120 /*FieldNumber 15*/ : { AttackType = reader.ReadInt32(); break; }
                    case 130 /*FieldNumber 16*/ :
                    {
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                int Kv = reader.ReadInt32();
                            teamReward.Add(Kv);
                            }
                            
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 138 /*FieldNumber 17*/ :
                    {
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                int Kv = reader.ReadInt32();
                            skill.Add(Kv);
                            }
                            
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    // Each map entry is its own nested message with the key in field 1 and the
                    // value in field 2, and an entry lacking either gets 0 for it. For example, an
                    // entry carrying only field 2 = 500 stores key 0 with value 500.
                    case 146 /*FieldNumber 18*/ :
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
                            // Dictionary.Add throws on a duplicate key. Two soldier entries with
                            // the same key therefore make this record fail, and the exception
                            // propagates out of the table constructor that built it.
                            soldiers.Add(arg1, arg2);
                            reader.ReadMessageEnd(false); // Dict
                        }
                        break;
                    }
                    case 154 /*FieldNumber 19*/ :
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
                            // The entry layout and duplicate-key behaviour match Soldiers.
                            affixInfos.Add(arg1, arg2);
                            reader.ReadMessageEnd(false); // Dict
                        }
                        break;
                    }
                    default : { reader.SkipLastField(); break; }
                }
            }
            
            // ToArray runs before the pooled handles are disposed at the end of the constructor.
            // An absent field yields an empty array rather than null.
            Rule = rule.ToArray();
            Damage = damage.ToArray();
            TeamReward = teamReward.ToArray();
            Skill = skill.ToArray();
            Soldiers = soldiers;
            AffixInfos = affixInfos;
        }
        
        private string mName;
        /// <summary>Name</summary>
        public string Name
        {
            get
            {
                if (mName == null)
                {
                    // The ID is built into the key, e.g. ID 20301 gives
                    // TXT_UnitConfigMonster_Name_20301. The converted text is kept in mName for
                    // later reads.
                    mName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_UnitConfigMonster_Name_{ID}"));
                }

                return mName;
            }
        }
        /// <summary>UnitType</summary>
        public int UnitType
        {
            get
            {
                // Pairs of monster types share one unit type code: 1 and 4 give 9, 2 and 5 give 6,
                // 3 and 7 give 11, and 6 gives 17.
                switch (MonsterType)
                {
                    case 1:
                    case 4: return 9;
                    case 2:
                    case 5: return 6;
                    case 3:
                    case 7: return 11;
                    case 6: return 17;
                    // Any other value, including 0 from a record without field 2, throws
                    // NotSupportedException, unlike the city config, which returns 0.
                    default: throw new NotSupportedException($"CUnitConfigMonsterCfg not supported {MonsterType}");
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

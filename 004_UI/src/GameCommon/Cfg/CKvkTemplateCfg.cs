/*
 * Parses one KVK season template row: many integer settings, three packed integer lists and a
 * lazily built season name. During the tag loop, each list is gathered in a temporary list. Once
 * the stream is exhausted, each is copied to an array, so the public lists are fixed-size and
 * read-only through IReadOnlyList.
 */
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg {
    public sealed class CKvkTemplateCfg : ICfgProtoBase {

        /// <summary>
        /// Cache for SeasonName; null means the name has not been resolved yet.
        /// </summary>
        private string mSeasonName;
        public int ID { get; }
        public int Sequence { get; }
        public int ExpdMap { get; }
        public int InvestItem { get; }
        public int AccessRequest { get; }
        public int MaxGuild { get; }
        public int BattleDamageFactor { get; }
        public IReadOnlyList<int> SeasonMonster { get; }
        public int SeasonHero { get; }
        public int SeasonTech { get; }
        public int SeasonHeroEquip { get; }
        public IReadOnlyList<int> SeasonBuffs { get; }
        public int MonsterBattleDeBuff { get; }
        public IReadOnlyList<int> SeasonRank { get; }
        public int SeasonPackGroup { get; }
        [ClientOnly]
        public int TavernBuilding { get; }
        public int FogRewrd { get; }
        public int UnionKVKDonateID { get; }
        //TXT_KvkTemplate_SeasonName_#{ID}
        public string SeasonName
        { 
            // Formats the text key from ID (ID 7 gives "TXT_KvkTemplate_SeasonName_7"), interns
            // it, passes it to CfgHelper.CheckAndConvertCfgTxtToEmpty and caches the result. A
            // null result is recomputed on every read.
            get {
                if(mSeasonName == null) {
                    mSeasonName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern(string.Format("TXT_KvkTemplate_SeasonName_{0}", ID)));
                }
                return mSeasonName;
            }
        }
        public CKvkTemplateCfg(CodedInputStream reader) {
            ID = 0;
            Sequence = 0;
            ExpdMap = 0;
            InvestItem = 0;
            AccessRequest = 0;
            MaxGuild = 0;
            BattleDamageFactor = 0;
            // The three temporary lists are disposed when the constructor returns, so their
            // contents must be copied out first, as the ToArray calls at the end do.
            using var _2 = ListPool<int>.Get(out var SeasonMonster_tmp);
            SeasonHero = 0;
            SeasonTech = 0;
            SeasonHeroEquip = 0;
            using var _4 = ListPool<int>.Get(out var SeasonBuffs_tmp);
            MonsterBattleDeBuff = 0;
            using var _5 = ListPool<int>.Get(out var SeasonRank_tmp);
            SeasonPackGroup = 0;
            TavernBuilding = 0;
            FogRewrd = 0;
            UnionKVKDonateID = 0;
            uint mTag;
            // Tags are field << 3 plus the wire type. For example, 64 is field 8 as a varint, and
            // 128 is field 16 as a varint, whose tag takes two bytes on the wire.
            while ((mTag = reader.ReadTag()) != 0) {
                switch (mTag) {
                    // Unrecognised tags are skipped through SkipLastField, so rows with extra
                    // fields still load.
                    default:
                        reader.SkipLastField();
                        break;
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 24:
                        Sequence = reader.ReadInt32();
                        break;
                    case 32:
                        ExpdMap = reader.ReadInt32();
                        break;
                    case 40:
                        InvestItem = reader.ReadInt32();
                        break;
                    case 48:
                        AccessRequest = reader.ReadInt32();
                        break;
                    case 56:
                        MaxGuild = reader.ReadInt32();
                        break;
                    case 64:
                        BattleDamageFactor = reader.ReadInt32();
                        break;
                    // Tag 74 is field 9 with wire type 2: a packed block of varints, read until
                    // the block limit. A second block for the same field appends rather than
                    // replaces.
                    case 74: {
                        if (reader.ReadMessageStart()) {
                            while (!reader.ReachedLimit) {
                                int seasonMonster = reader.ReadInt32();
                                SeasonMonster_tmp.Add(seasonMonster);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    // Scalar fields such as tags 80, 88, 96, 112 and 128 are plain varints. If one
                    // appears twice, the last value wins.
                    case 80: {
                        SeasonHero = reader.ReadInt32();
                        break;
                    }
                    case 88: {
                        SeasonTech = reader.ReadInt32();
                        break;
                    }
                    case 96: {
                        SeasonHeroEquip = reader.ReadInt32();
                        break;
                    }
                    // Same packed layout as above, for field 13 (tag 106) here and field 15 (tag
                    // 122) below.
                    case 106: {
                        if (reader.ReadMessageStart()) {
                            while (!reader.ReachedLimit) {
                                int seasonBuffs = reader.ReadInt32();
                                SeasonBuffs_tmp.Add(seasonBuffs);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 112:
                        MonsterBattleDeBuff = reader.ReadInt32();
                        break;
                    case 122: {
                        if (reader.ReadMessageStart()) {
                            while (!reader.ReachedLimit) {
                                int seasonRank = reader.ReadInt32();
                                SeasonRank_tmp.Add(seasonRank);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 128: {
                        SeasonPackGroup = reader.ReadInt32();
                        break;
                    }
                    //ClientOnly
                    case 136:
                        TavernBuilding = reader.ReadInt32();
                        break;
                    case 144: {
                        FogRewrd = reader.ReadInt32();
                        break;
                    }
                    case 152: {
                        UnionKVKDonateID = reader.ReadInt32();
                        break;
                    }
                }
            }
            // Copies each list out. A field absent from the stream yields an empty array, never
            // null.
            SeasonMonster = SeasonMonster_tmp.ToArray();
            SeasonBuffs = SeasonBuffs_tmp.ToArray();
            SeasonRank = SeasonRank_tmp.ToArray();
        }
    }
}

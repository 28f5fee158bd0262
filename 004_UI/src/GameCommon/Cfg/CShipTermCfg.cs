/*
 * Parses one ship term row from a protobuf stream. The row has six int scalars, two packed int
 * lists, and a description text looked up lazily from ID. Scalars stay 0 when absent. The lists
 * are gathered in pooled scratch lists and copied into arrays inside the using scope. Des builds
 * its text key from ID, so it is only meaningful after ID has been read.
 */
using System.Collections.Generic;

using GARBEZO.Google.Protobuf;

using GameCommon.Pool;

namespace GameCommon.Cfg
{
    public sealed class CShipTermCfg : ICfgProtoBase
    {
        /// <summary>
        /// Cache for Des. Des formats a key from ID, so ID 12 gives "TXT_ShipTerm_Des_12", interns
        /// it and stores the result of CfgHelper.CheckAndConvertCfgTxtToEmpty on first read.
        /// </summary>
        private string mDes;

        #region 成员变量

        public int ID
        {
            get;
        }
        
        public int Color
        {
            get;
        }
        
        public int Skill
        {
            get;
        }
        
        public int ReputationLv0
        {
            get;
        }
        
        public int ReputationEachLv
        {
            get;
        }
        
        public int SameTermLimit
        {
            get;
        }
        
        public IReadOnlyList<int> AffixIds
        {
            get;
        }
        
        public IReadOnlyList<int> AffixLevelUps
        {
            get;
        }
        
        /// <summary>
        /// 说明
        /// </summary>
        public string Des { get { return mDes ?? (mDes = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern(string.Format("TXT_ShipTerm_Des_{0}", ID)))); } }
        
        #endregion
        
        /// <summary>
        /// Tag map: 8, 16, 32, 40, 48 and 56 are varint fields 1, 2, 4, 5, 6 and 7. Tags 66 and 74
        /// are length-delimited fields 8 and 9 that carry packed ints. Tag 24 (field 3) has no
        /// case, so it goes to SkipLastField like any unknown tag.
        /// </summary>
        public CShipTermCfg(CodedInputStream reader)
        {
            ID = default(int);
            Color = default(int);
            Skill = default(int);
            ReputationLv0 = default(int);
            ReputationEachLv = default(int);
            SameTermLimit = default(int);
            // Both scratch lists come from the pool; each using returns its list when the block
            // exits, whether parsing ends normally or throws.
            using (ObjectPool<List<int>>.PooledObject pool_AffixIds = ListPool<int>.Get(out List<int> cache_AffixIds))
            using (ObjectPool<List<int>>.PooledObject pool_AffixLevelUps = ListPool<int>.Get(out List<int> cache_AffixLevelUps))
            {
                uint tag;
                while((tag = reader.ReadTag()) != 0)
                {
                    switch (tag)
                    {
                        case 8:
                        {
                            ID = reader.ReadInt32();
                            break;
                        }
                        case 16:
                        {
                            Color = reader.ReadInt32();
                            break;
                        }
                        case 32:
                        {
                            Skill = reader.ReadInt32();
                            break;
                        }
                        case 40:
                        {
                            ReputationLv0 = reader.ReadInt32();
                            break;
                        }
                        case 48:
                        {
                            ReputationEachLv = reader.ReadInt32();
                            break;
                        }
                        case 56:
                        {
                            SameTermLimit = reader.ReadInt32();
                            break;
                        }
                        case 66:
                        {
                            // A packed block holds back-to-back varints, and the loop reads them
                            // until the reader reports it has reached the block's limit. Repeated
                            // blocks append, so the blocks [1,2] and [3] yield 1, 2, 3.
                            bool limit = reader.ReadMessageStart();
                            if (limit)
                            {
                                while (!reader.ReachedLimit)
                                {
                                    int temp_AffixIds = reader.ReadInt32();
                                    cache_AffixIds.Add(temp_AffixIds);
                                }
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                        case 74:
                        {
                            // Same packed decoding as AffixIds, into its own scratch list, so the
                            // two lists never mix.
                            bool limit = reader.ReadMessageStart();
                            if (limit)
                            {
                                while (!reader.ReachedLimit)
                                {
                                    int temp_AffixLevelUps = reader.ReadInt32();
                                    cache_AffixLevelUps.Add(temp_AffixLevelUps);
                                }
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                        default:
                        {
                            reader.SkipLastField();
                            break;
                        }
                    }
                }
                // The copies are taken before the using scope ends, because the pooled lists are
                // handed back then. An absent field yields an empty array.
                AffixIds = cache_AffixIds.ToArray();
                AffixLevelUps = cache_AffixLevelUps.ToArray();
            }
        }
    }
}

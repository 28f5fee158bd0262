/*
 * Decodes the IdleReward table into an immutable object with two int-keyed maps, and shares a
 * lazily loaded copy. The constructor reads field 1 as a declared row count, field 2 as row
 * entries building CIdleRewardCfg values, and field 3 as entries building CRewardInfos. Both maps
 * are filled locally and published once decoding ends. The static lookups go through Instance,
 * which loads the asset on first use, and Reload replaces the cached copy.
 */
using GameCommon;
using GARBEZO.Google.Protobuf;
using System.Collections.Generic;
using GameCommon.Cfg;

namespace GameCommon.Cfg
{
    /// <summary>
    /// The result of one load: rows in Configs and the field 3 map in RewardInfos. Neither is
    /// modified after construction.
    /// </summary>
    public sealed class CIdleReward : ConfigBase<CIdleReward, CIdleRewardCfg, int>, IConfig<CIdleRewardCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/IdleReward.bytes";

        public const string FileName = "IdleReward.bytes";

        public CIdleReward(CodedInputStream reader)
        {
            // Built locally and assigned to the properties only after the full input is read.
            Dictionary<int, CIdleRewardCfg> cfgDic = new Dictionary<int, CIdleRewardCfg>();
            Dictionary<int, CRewardInfos> tmpRewardInfos = new Dictionary<int, CRewardInfos>();

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    // Presizes the row dictionary only if the count is positive and no row has
                    // arrived yet. A count of 20 read first gives capacity 20.
                    case 1 << 3:
                        {
                            CfgCount = reader.ReadInt32();
                            if (CfgCount > 0 && cfgDic.Count == 0)
                            {
                                cfgDic = new Dictionary<int, CIdleRewardCfg>(CfgCount);
                            }
                        }
                        break;
                    // Row entry: field 1 is the int key and field 2 the nested row. An absent key
                    // is 0 and an absent row is null.
                    case 2 << 3 | 2:
                        {
                            if (reader.ReadMessageStart())
                            {
                                int key = 0;
                                CIdleRewardCfg value = null;
                                for (uint t; (t = reader.ReadTag()) != 0;)
                                {
                                    switch (t)
                                    {
                                        case 1 << 3:
                                            {
                                                key = reader.ReadInt32();
                                            }
                                            break;
                                        case 2 << 3 | 2:
                                            {
                                                if (reader.ReadMessageStart())
                                                {
                                                    value = new CIdleRewardCfg(reader);
                                                    reader.ReadMessageEnd(false);
                                                }
                                            }
                                            break;
                                        default:
                                            {
                                                reader.SkipLastField();
                                            }
                                            break;
                                    }
                                }
                                // Add throws on a repeated key, which aborts the load.
                                cfgDic.Add(key, value);
                                reader.ReadMessageEnd(false);
                            }
                        }
                        break;
                    // Field 3 fills RewardInfos. Its value message is decoded by CRewardInfos, and
                    // stays null if the entry has no field 2.
                    case 3 << 3 | 2:
                        {
                            if (reader.ReadMessageStart())
                            {
                                int key = 0;
                                CRewardInfos value = null;
                                for (uint t; (t = reader.ReadTag()) != 0;)
                                {
                                    switch (t)
                                    {
                                        case 1 << 3:
                                            {
                                                key = reader.ReadInt32();
                                            }
                                            break;
                                        case 2 << 3 | 2:
                                            {
                                                if (reader.ReadMessageStart())
                                                {
                                                    value = new CRewardInfos(reader);
                                                    reader.ReadMessageEnd(false);
                                                }
                                            }
                                            break;
                                        default:
                                            {
                                                reader.SkipLastField();
                                            }
                                            break;
                                    }
                                }
                                // Duplicate keys throw here as well.
                                tmpRewardInfos.Add(key, value);
                                reader.ReadMessageEnd(false);
                            }
                        }
                        break;
                    default:
                        {
                            reader.SkipLastField();
                        }
                        break;
                }
            }

            // Assigned once, after the loop, so a finished instance never exposes partial maps.
            Configs = cfgDic;
            RewardInfos = tmpRewardInfos;
        }

        public int CfgCount { get; }
        public System.Collections.Generic.IReadOnlyDictionary<int, CIdleRewardCfg> Configs { get; }
        public System.Collections.Generic.IReadOnlyDictionary<int, CRewardInfos> RewardInfos { get; }

        #region ClassAgent

        private static CIdleReward sInstance = null;

        public static CIdleReward Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// Returns null for an unknown id. It also returns null for a row stored as null because
        /// its entry had no value.
        /// </summary>
        public static CIdleRewardCfg I(int typeID)
        {
            if (!Instance.Configs.TryGetValue(typeID, out CIdleRewardCfg cfg))
            {
                return null;
            }
            return cfg;
        }

        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }

        /// <summary>
        /// 热更新重读表
        /// </summary>
        public static void Reload()
        {
            // Later Instance calls see the newly read data. Objects already fetched from the old
            // instance stay unchanged.
            sInstance = CreateInstance(AssetPath);
        }

        #endregion
    }

    /// <summary>
    /// One reward row, with all values fixed once the constructor returns.
    /// </summary>
    public sealed class CIdleRewardCfg : ICfgProtoBase
    {
        /// <summary>
        /// Fields are 1 to 5 as varints. Any field not present keeps the 0 assigned before the
        /// loop.
        /// </summary>
        public CIdleRewardCfg(CodedInputStream reader)
        {
            ID = 0;
            GroupId = 0;
            Reward = 0;
            Rate = 0;
            Factor = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 1 << 3:
                        {
                            ID = reader.ReadInt32();
                        }
                        break;
                    case 2 << 3:
                        {
                            GroupId = reader.ReadInt32();
                        }
                        break;
                    case 3 << 3:
                        {
                            Reward = reader.ReadInt32();
                        }
                        break;
                    case 4 << 3:
                        {
                            // Rate is read as a 64-bit varint. The other fields are int32.
                            Rate = reader.ReadInt64();
                        }
                        break;
                    case 5 << 3:
                        {
                            Factor = reader.ReadInt32();
                        }
                        break;
                    // Unmatched tags, including known field numbers arriving with another wire
                    // type, are skipped.
                    default:
                        {
                            reader.SkipLastField();
                        }
                        break;
                }
            }
        }

        public int ID { get; }
        public int GroupId { get; }
        public int Reward { get; }
        public long Rate { get; }
        public int Factor { get; }
    }
}

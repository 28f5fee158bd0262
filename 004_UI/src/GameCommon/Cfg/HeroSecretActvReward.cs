/*
 * Loads the point-stage reward config table from its protobuf asset and shares a lazily loaded
 * copy through static helpers. The constructor reads a row count (field 1), row entries (field 2)
 * and group entries (field 3). Each entry is a nested message with an int key in field 1 and a
 * nested value in field 2. Group values are decoded as CHeroSecretActvRewardGroupInfo, not as
 * plain int lists. Rows are decoded by CHeroSecretActvRewardCfg into five int fields.
 */
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    /// <summary>
    /// 版本:GARBEZO.Cfg.Gen
    /// 名字：句子活动积分阶段奖励
    /// </summary>
    public sealed class CHeroSecretActvReward : ConfigBase<CHeroSecretActvReward, CHeroSecretActvRewardCfg, int>, IConfig<CHeroSecretActvRewardCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/HeroSecretActvReward.bytes";
        public const string FileName = "HeroSecretActvReward.bytes";
        private static CHeroSecretActvReward sInstance;
        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CHeroSecretActvRewardCfg> Configs { get; }
        /// <summary>
        /// Filled from field 3 entries. Each group key maps to a nested group-info message decoded
        /// by its own constructor.
        /// </summary>
        public IReadOnlyDictionary<int, CHeroSecretActvRewardGroupInfo> Group2Ids { get; }

        public CHeroSecretActvReward(CodedInputStream reader)
        {
            this.CfgCount = 0;
            var tmpConfigs = new Dictionary<int, CHeroSecretActvRewardCfg>();
            var tmpGroup2Ids = new Dictionary<int, CHeroSecretActvRewardGroupInfo>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0u)
            {
                switch (tag)
                {
                    case 8:
                        this.CfgCount = reader.ReadInt32();
                        // Only replaces the dictionary while it is still empty, so rows already
                        // added survive a count that arrives late.
                        if (CfgCount > 0 && tmpConfigs.Count == 0)
                        {
                            tmpConfigs = new Dictionary<int, CHeroSecretActvRewardCfg>(this.CfgCount);
                        }
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            int tid = 0;
                            CHeroSecretActvRewardCfg titem = null;
                            uint subTag;
                            // ReadTag returning 0 marks the end of this entry. Missing fields
                            // leave the key at 0 and the value at null.
                            while ((subTag = reader.ReadTag()) != 0u)
                            {
                                switch (subTag)
                                {
                                    case 8:
                                        tid = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            titem = new CHeroSecretActvRewardCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Add throws on a repeated id, so duplicate rows make the whole table
                            // fail to load.
                            tmpConfigs.Add(tid, titem);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 26:
                        if (reader.ReadMessageStart())
                        {
                            int tid = 0;
                            CHeroSecretActvRewardGroupInfo titem = null;
                            uint subTag;
                            while ((subTag = reader.ReadTag()) != 0u)
                            {
                                switch (subTag)
                                {
                                    case 8:
                                        tid = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            // The group-info constructor consumes its fields from
                                            // the shared reader. ReadMessageEnd then closes its
                                            // message before the entry loop continues.
                                            titem = new CHeroSecretActvRewardGroupInfo(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // A repeated group key throws and stops construction, as it does for
                            // rows.
                            tmpGroup2Ids.Add(tid, titem);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            this.Configs = tmpConfigs;
            this.Group2Ids = tmpGroup2Ids;
        }

                /// <summary>
        /// 使用时请用使用Instance
        /// </summary>
        public static CHeroSecretActvReward Instance
        {
            // Created from AssetPath on first access and cached until Reload.
            get { return sInstance ?? (sInstance = CreateInstance(AssetPath)); }
        }

        /// <summary>
        /// 使用时请用使用Instance
        /// </summary>
        public static CHeroSecretActvRewardCfg I(int typeID)
        {
            // Null means either the id is absent or its entry had no value.
            if (!Instance.Configs.TryGetValue(typeID, out var result))
            {
                return null;
            }

            return result;
        }

        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

        public static void Reload()
        {
            // Existing references to the old table are unaffected; static helpers use the new one
            // from their next call.
            sInstance = CreateInstance(AssetPath);
        }
    }

    /// <summary>
    /// 句子活动积分阶段奖励
    /// </summary>
    public sealed class CHeroSecretActvRewardCfg : ICfgProtoBase
    {
        public int ID { get; }
        public int Group { get; }
        public int Point { get; }
        public int Reward { get; }
        public int Sign { get; }

        /// <summary>
        /// All five numbers default to 0 and stay 0 when their field is absent.
        /// </summary>
        public CHeroSecretActvRewardCfg(CodedInputStream reader)
        {
            this.ID = 0;
            this.Group = 0;
            this.Point = 0;
            this.Reward = 0;
            this.Sign = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0u)
            {
                switch (tag)
                {
                    // Tags 8, 16, 24, 32 and 40 are fields 1 to 5 as varints, read in any order.
                    // Anything else is skipped.
                    case 8:
                        this.ID = reader.ReadInt32();
                        break;
                    case 16:
                        this.Group = reader.ReadInt32();
                        break;
                    case 24:
                        this.Point = reader.ReadInt32();
                        break;
                    case 32:
                        this.Reward = reader.ReadInt32();
                        break;
                    case 40:
                        this.Sign = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
    }
}

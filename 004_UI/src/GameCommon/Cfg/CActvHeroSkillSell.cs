/*
 * Loads the hero skill sale table from a protobuf stream into a read-only dictionary of rows keyed
 * by an int. The constructor reads the declared count (tag 8) and key/row entries (tag 18),
 * passing each row body to CActvHeroSkillSellCfg on the same reader. Static I, Count and
 * ContainsKey go through a lazily created Instance loaded from AssetPath, and Reload replaces it.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    /// <summary>
    /// 环装抢购
    /// </summary>
    public sealed class CActvHeroSkillSell : ConfigBase<CActvHeroSkillSell, CActvHeroSkillSellCfg, int>, IConfig<CActvHeroSkillSellCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvHeroSkillSell.bytes";
        public const string FileName = "ActvHeroSkillSell.bytes";

        /// <summary>
        /// 环装抢购
        /// </summary>
        public int CfgCount { get; }

        /// <summary>
        /// 环装抢购
        /// </summary>
        public IReadOnlyDictionary<int, CActvHeroSkillSellCfg> Configs { get; }

        /// <summary>
        /// Reads top-level fields until ReadTag returns 0: tag 8 is the count, tag 18 is one map
        /// entry, and other tags are skipped.
        /// </summary>
        public CActvHeroSkillSell(CodedInputStream reader)
        {
            CfgCount = 0;

            var configDict = new Dictionary<int, CActvHeroSkillSellCfg>();

            uint tag;

            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        this.CfgCount = reader.ReadInt32();
                        // The count only pre-sizes the dictionary while it is still empty; it is
                        // not checked against the number of entries.
                        if (this.CfgCount > 0 && configDict.Count == 0) configDict = new Dictionary<int, CActvHeroSkillSellCfg>(this.CfgCount);
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            // Defaults apply when an entry omits its key (0) or its row (null).
                            int key = default(int);
                            CActvHeroSkillSellCfg value = default(CActvHeroSkillSellCfg);

                            uint tagInMessage;

                            while ((tagInMessage = reader.ReadTag()) != 0)
                            {
                                switch (tagInMessage)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            value = new CActvHeroSkillSellCfg(reader);
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // Add throws on a repeated key, ending the load.
                            configDict.Add(key, value);

                            reader.ReadMessageEnd();
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }

            this.Configs = configDict;
        }

        public static CActvHeroSkillSell Instance
        {
            get
            {
                // Loaded once from AssetPath on first use and cached afterwards.
                return CActvHeroSkillSell.sInstance ??
                    (CActvHeroSkillSell.sInstance = CActvHeroSkillSell.CreateInstance(CActvHeroSkillSell.AssetPath));
            }
        }

        /// <summary>
        /// Unknown ids give null rather than an exception.
        /// </summary>
        public static CActvHeroSkillSellCfg I(int typeID)
        {
            CActvHeroSkillSellCfg value;

            if (!CActvHeroSkillSell.Instance.Configs.TryGetValue(typeID, out value))
            {
                return null;
            }

            return value;
        }

        /// <summary>
        /// Counts the parsed rows, not the declared CfgCount.
        /// </summary>
        public static int Count
        {
            get { return CActvHeroSkillSell.Instance.Configs.Count; }
        }

        public static bool ContainsKey(int typeID)
        {
            return CActvHeroSkillSell.Instance.Configs.ContainsKey(typeID);
        }

        /// <summary>
        /// Assigns a freshly built instance; objects obtained earlier keep their old rows.
        /// </summary>
        public static void Reload()
        {
            CActvHeroSkillSell.sInstance = CActvHeroSkillSell.CreateInstance(CActvHeroSkillSell.AssetPath);
        }

        private static CActvHeroSkillSell sInstance;
    }

    /// <summary>
    /// 环装抢购
    /// </summary>
    public sealed class CActvHeroSkillSellCfg : ICfgProtoBase
    {
        /// <summary>
        /// 配置编号
        /// </summary>
        public int ID { get; }

        /// <summary>
        /// 英雄ID
        /// </summary>
        public int HeroID { get; }

        /// <summary>
        /// 怪物ID
        /// </summary>
        public int MonsterID { get; }

        /// <summary>
        /// 本地道具（可替换优化）
        /// </summary>
        public int Reward { get; }

        /// <summary>
        /// 服务器道具（提前下发）
        /// </summary>
        public int ServerReward { get; }

        /// <summary>
        /// 链条礼包
        /// </summary>
        public int PackID { get; }

        /// <summary>
        /// 到达次数后弹出消息数量
        /// </summary>
        public int MsgMax { get; }

        /// <summary>
        /// Fields are read as varints at tag 8 and at tags 24 to 64. Tag 16 (field 2) has no case,
        /// so any field 2 in the data is skipped, and HeroID comes from field 3 (24 = 3 &lt;&lt;
        /// 3). Absent fields stay 0.
        /// </summary>
        public CActvHeroSkillSellCfg(CodedInputStream reader)
        {
            this.ID = 0;
            this.HeroID = 0;
            this.MonsterID = 0;
            this.Reward = 0;
            this.ServerReward = 0;
            this.PackID = 0;
            this.MsgMax = 0;

            uint tag;

            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        this.ID = reader.ReadInt32();
                        break;
                    case 24:
                        this.HeroID = reader.ReadInt32();
                        break;
                    case 32:
                        this.MonsterID = reader.ReadInt32();
                        break;
                    case 40:
                        this.Reward = reader.ReadInt32();
                        break;
                    case 48:
                        this.ServerReward = reader.ReadInt32();
                        break;
                    case 56:
                        this.PackID = reader.ReadInt32();
                        break;
                    case 64:
                        this.MsgMax = reader.ReadInt32();
                        break;
                    default:
                        // Skips field 2 and any other unlisted field without failing.
                        reader.SkipLastField();
                        break;
                }
            }
        }
    }
}

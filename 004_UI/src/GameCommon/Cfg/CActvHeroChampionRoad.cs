/*
 * Loads the per-hero champion-road settings from a protobuf stream into a read-only dictionary
 * keyed by an int. The constructor reads the declared count (tag 8) and key/row map entries (tag
 * 18), and CActvHeroChampionRoadCfg decodes each row's thirteen integer fields from the same
 * reader. A lazily cached static instance built from AssetPath answers I, Count and ContainsKey,
 * and Reload rebuilds it.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    /// <summary>
    /// 封王之路-英雄详细配置
    /// </summary>
    public sealed class CActvHeroChampionRoad : ConfigBase<CActvHeroChampionRoad, CActvHeroChampionRoadCfg, int>, IConfig<CActvHeroChampionRoadCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvHeroChampionRoad.bytes";
        public const string FileName = "ActvHeroChampionRoad.bytes";

        /// <summary>
        /// 封王之路-英雄详细配置
        /// </summary>
        public int CfgCount { get; }

        /// <summary>
        /// 封王之路-英雄详细配置
        /// </summary>
        public IReadOnlyDictionary<int, CActvHeroChampionRoadCfg> Configs { get; }

        /// <summary>
        /// Top-level loop: tag 8 is the varint count, tag 18 a length-delimited entry, and anything
        /// else is skipped. It ends when ReadTag returns 0.
        /// </summary>
        public CActvHeroChampionRoad(CodedInputStream reader)
        {
            CfgCount = 0;

            var configDict = new Dictionary<int, CActvHeroChampionRoadCfg>();

            uint tag;

            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        this.CfgCount = reader.ReadInt32();
                        // Pre-sizing happens only while no rows are stored yet, so a count field
                        // arriving after some entries keeps the rows already read.
                        if (this.CfgCount > 0 && configDict.Count == 0) configDict = new Dictionary<int, CActvHeroChampionRoadCfg>(this.CfgCount);
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            // An entry lacking its key is filed under 0, and one lacking its body
                            // stores null.
                            int key = default(int);
                            CActvHeroChampionRoadCfg value = default(CActvHeroChampionRoadCfg);

                            uint tagInMessage;

                            // Reads the entry's own fields until ReadTag reports its end, then
                            // ReadMessageEnd below leaves the entry.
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
                                            value = new CActvHeroChampionRoadCfg(reader);
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // Duplicate keys throw from Add and stop the whole load.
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

        public static CActvHeroChampionRoad Instance
        {
            get
            {
                // The first access loads from AssetPath; later accesses return the cached object.
                return CActvHeroChampionRoad.sInstance ??
                    (CActvHeroChampionRoad.sInstance = CActvHeroChampionRoad.CreateInstance(CActvHeroChampionRoad.AssetPath));
            }
        }

        /// <summary>
        /// Yields null both for an unknown id and for an entry stored without a body.
        /// </summary>
        public static CActvHeroChampionRoadCfg I(int typeID)
        {
            CActvHeroChampionRoadCfg value;

            if (!CActvHeroChampionRoad.Instance.Configs.TryGetValue(typeID, out value))
            {
                return null;
            }

            return value;
        }

        /// <summary>
        /// Number of parsed rows, not the declared CfgCount.
        /// </summary>
        public static int Count
        {
            get { return CActvHeroChampionRoad.Instance.Configs.Count; }
        }

        public static bool ContainsKey(int typeID)
        {
            return CActvHeroChampionRoad.Instance.Configs.ContainsKey(typeID);
        }

        /// <summary>
        /// Rebuilds from AssetPath. Code that stored the old Instance keeps the old data.
        /// </summary>
        public static void Reload()
        {
            CActvHeroChampionRoad.sInstance = CActvHeroChampionRoad.CreateInstance(CActvHeroChampionRoad.AssetPath);
        }

        private static CActvHeroChampionRoad sInstance;
    }

    /// <summary>
    /// 封王之路-英雄详细配置
    /// </summary>
    public sealed class CActvHeroChampionRoadCfg : ICfgProtoBase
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
        /// 打开直接显示的对话
        /// </summary>
        public int OpenDialogueID { get; }

        /// <summary>
        /// 英雄冲刺礼包
        /// </summary>
        public int HeroPackID { get; }

        /// <summary>
        /// 进化书使用行为时长（分钟）
        /// </summary>
        public int ActionTime { get; }

        /// <summary>
        /// 攻击属性乘数(万分比)
        /// </summary>
        public int AtkCoefficient { get; }

        /// <summary>
        /// 防御属性乘数(万分比)
        /// </summary>
        public int DefCoefficient { get; }

        /// <summary>
        /// 技能属性乘数(万分比)
        /// </summary>
        public int ActCoefficient { get; }

        /// <summary>
        /// 阶段进度对应组ID
        /// </summary>
        public int StageProgressGroupID { get; }

        /// <summary>
        /// 属性继承阶段
        /// </summary>
        public int GetPropStage { get; }

        /// <summary>
        /// 攻击属性
        /// </summary>
        public int AtkPropType { get; }

        /// <summary>
        /// 防御属性
        /// </summary>
        public int DefPropType { get; }

        /// <summary>
        /// 终极大礼-英雄皮肤（InHousePackConfig主键）
        /// </summary>
        public int BigRewardSkinPreview { get; }

        /// <summary>
        /// Thirteen varint fields sit at tags 8 through 104 in steps of 8, since field n has tag n
        /// × 8; for example, 104 = 13 × 8 is BigRewardSkinPreview. Any field left out keeps 0.
        /// </summary>
        public CActvHeroChampionRoadCfg(CodedInputStream reader)
        {
            this.ID = 0;
            this.HeroID = 0;
            this.OpenDialogueID = 0;
            this.HeroPackID = 0;
            this.ActionTime = 0;
            // The three coefficient fields are kept as raw integers. With the per-ten-thousand
            // scale named in their summaries, a stored 12000 means 1.2 times and 10000 means
            // unchanged.
            this.AtkCoefficient = 0;
            this.DefCoefficient = 0;
            this.ActCoefficient = 0;
            this.StageProgressGroupID = 0;
            this.GetPropStage = 0;
            this.AtkPropType = 0;
            this.DefPropType = 0;
            this.BigRewardSkinPreview = 0;

            uint tag;

            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        this.ID = reader.ReadInt32();
                        break;
                    case 16:
                        this.HeroID = reader.ReadInt32();
                        break;
                    case 24:
                        this.OpenDialogueID = reader.ReadInt32();
                        break;
                    case 32:
                        this.HeroPackID = reader.ReadInt32();
                        break;
                    case 40:
                        this.ActionTime = reader.ReadInt32();
                        break;
                    case 48:
                        this.AtkCoefficient = reader.ReadInt32();
                        break;
                    case 56:
                        this.DefCoefficient = reader.ReadInt32();
                        break;
                    case 64:
                        this.ActCoefficient = reader.ReadInt32();
                        break;
                    case 72:
                        this.StageProgressGroupID = reader.ReadInt32();
                        break;
                    case 80:
                        this.GetPropStage = reader.ReadInt32();
                        break;
                    case 88:
                        this.AtkPropType = reader.ReadInt32();
                        break;
                    case 96:
                        this.DefPropType = reader.ReadInt32();
                        break;
                    case 104:
                        this.BigRewardSkinPreview = reader.ReadInt32();
                        break;
                    default:
                        // Fields with no case, including any added later, are skipped rather than
                        // failing the row.
                        reader.SkipLastField();
                        break;
                }
            }
        }
    }
}

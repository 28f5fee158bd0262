/*
 * Loads the hero skill trial unlock table from a protobuf stream into a read-only dictionary of
 * rows keyed by an int. The constructor reads the declared count (tag 8) and key/row entries (tag
 * 18), with CActvHeroSkillTryUseCfg decoding each row from the same reader. A lazily cached static
 * Instance from AssetPath serves I, Count and ContainsKey, and Reload rebuilds it.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    /// <summary>
    /// 英雄技能试用解锁
    /// </summary>
    public sealed class CActvHeroSkillTryUse : ConfigBase<CActvHeroSkillTryUse, CActvHeroSkillTryUseCfg, int>, IConfig<CActvHeroSkillTryUseCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvHeroSkillTryUse.bytes";
        public const string FileName = "ActvHeroSkillTryUse.bytes";

        /// <summary>
        /// 英雄技能试用解锁
        /// </summary>
        public int CfgCount { get; }

        /// <summary>
        /// 英雄技能试用解锁
        /// </summary>
        public IReadOnlyDictionary<int, CActvHeroSkillTryUseCfg> Configs { get; }

        /// <summary>
        /// Stops when ReadTag returns 0. Only the count (field 1) and the entries (field 2) are
        /// read, and all other fields are skipped.
        /// </summary>
        public CActvHeroSkillTryUse(CodedInputStream reader)
        {
            CfgCount = 0;

            var configDict = new Dictionary<int, CActvHeroSkillTryUseCfg>();

            uint tag;

            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        this.CfgCount = reader.ReadInt32();
                        // Pre-sizes only while nothing has been stored, so entries seen before the
                        // count field are kept.
                        if (this.CfgCount > 0 && configDict.Count == 0) configDict = new Dictionary<int, CActvHeroSkillTryUseCfg>(this.CfgCount);
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            // Missing key or body leaves 0 or null, and the pair is still added.
                            int key = default(int);
                            CActvHeroSkillTryUseCfg value = default(CActvHeroSkillTryUseCfg);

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
                                            value = new CActvHeroSkillTryUseCfg(reader);
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // Two entries with the same key make Add throw, stopping the load.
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

        public static CActvHeroSkillTryUse Instance
        {
            get
            {
                // The first call loads from AssetPath, and later calls reuse the cached object.
                return CActvHeroSkillTryUse.sInstance ??
                    (CActvHeroSkillTryUse.sInstance = CActvHeroSkillTryUse.CreateInstance(CActvHeroSkillTryUse.AssetPath));
            }
        }

        /// <summary>
        /// Null means no row for that id, or a row entry that had no body.
        /// </summary>
        public static CActvHeroSkillTryUseCfg I(int typeID)
        {
            CActvHeroSkillTryUseCfg value;

            if (!CActvHeroSkillTryUse.Instance.Configs.TryGetValue(typeID, out value))
            {
                return null;
            }

            return value;
        }

        /// <summary>
        /// Counts the parsed rows, not CfgCount.
        /// </summary>
        public static int Count
        {
            get { return CActvHeroSkillTryUse.Instance.Configs.Count; }
        }

        public static bool ContainsKey(int typeID)
        {
            return CActvHeroSkillTryUse.Instance.Configs.ContainsKey(typeID);
        }

        /// <summary>
        /// Rebuilds the instance; references fetched earlier still point at the previous data.
        /// </summary>
        public static void Reload()
        {
            CActvHeroSkillTryUse.sInstance = CActvHeroSkillTryUse.CreateInstance(CActvHeroSkillTryUse.AssetPath);
        }

        private static CActvHeroSkillTryUse sInstance;
    }

    /// <summary>
    /// 英雄技能试用解锁
    /// </summary>
    public sealed class CActvHeroSkillTryUseCfg : ICfgProtoBase
    {
        /// <summary>
        /// 配置编号
        /// </summary>
        public int ID { get; }

        /// <summary>
        /// 试用任务组
        /// </summary>
        public int TaskGroup { get; }

        /// <summary>
        /// 试用礼包（解锁邦佳技能使用）
        /// </summary>
        public int Pack { get; }

        /// <summary>
        /// 解锁培养技能
        /// </summary>
        public int HeroSkill { get; }

        /// <summary>
        /// 解锁对话
        /// </summary>
        public int Dialogue { get; }

        /// <summary>
        /// Five varint fields at tags 8 to 40 (field n at n × 8); any absent field stays 0.
        /// </summary>
        public CActvHeroSkillTryUseCfg(CodedInputStream reader)
        {
            this.ID = 0;
            this.TaskGroup = 0;
            this.Pack = 0;
            this.HeroSkill = 0;
            this.Dialogue = 0;

            uint tag;

            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        this.ID = reader.ReadInt32();
                        break;
                    case 16:
                        this.TaskGroup = reader.ReadInt32();
                        break;
                    case 24:
                        this.Pack = reader.ReadInt32();
                        break;
                    case 32:
                        this.HeroSkill = reader.ReadInt32();
                        break;
                    case 40:
                        this.Dialogue = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
    }
}

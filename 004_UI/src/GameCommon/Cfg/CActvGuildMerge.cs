/*
 * Loads the guild-merge table from a protobuf stream into a read-only dictionary of rows keyed by
 * an int. The constructor reads a declared count (tag 8) and repeated key/row entries (tag 18),
 * building each row with CActvGuildMergeCfg on the same reader. The static Instance is created
 * lazily from AssetPath and serves I, Count and ContainsKey until Reload replaces it.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    /// <summary>
    /// 公会合并
    /// </summary>
    public sealed class CActvGuildMerge : ConfigBase<CActvGuildMerge, CActvGuildMergeCfg, int>, IConfig<CActvGuildMergeCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvGuildMerge.bytes";
        public const string FileName = "ActvGuildMerge.bytes";

        /// <summary>
        /// 公会合并
        /// </summary>
        public int CfgCount { get; }

        /// <summary>
        /// 公会合并
        /// </summary>
        public IReadOnlyDictionary<int, CActvGuildMergeCfg> Configs { get; }

        /// <summary>
        /// Loops until ReadTag yields 0. Only field 1 (the count) and field 2 (the entries) are
        /// handled, and every other field is skipped.
        /// </summary>
        public CActvGuildMerge(CodedInputStream reader)
        {
            CfgCount = 0;

            var configDict = new Dictionary<int, CActvGuildMergeCfg>();

            uint tag;

            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        this.CfgCount = reader.ReadInt32();
                        // Swaps the empty dictionary for one pre-sized to the declared count. If
                        // entries were read first, the existing dictionary is kept so none are
                        // lost.
                        if (this.CfgCount > 0 && configDict.Count == 0) configDict = new Dictionary<int, CActvGuildMergeCfg>(this.CfgCount);
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            // An entry missing its key or its body leaves 0 or null here, and that
                            // pair is still stored.
                            int key = default(int);
                            CActvGuildMergeCfg value = default(CActvGuildMergeCfg);

                            uint tagInMessage;

                            while ((tagInMessage = reader.ReadTag()) != 0)
                            {
                                switch (tagInMessage)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 18:
                                        // The nested row is parsed in place by CActvGuildMergeCfg,
                                        // which reads until the inner message ends.
                                        if (reader.ReadMessageStart())
                                        {
                                            value = new CActvGuildMergeCfg(reader);
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // A repeated key makes Add throw, which stops the load.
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

        public static CActvGuildMerge Instance
        {
            get
            {
                // Lazy cache: the first read calls CreateInstance, and later reads reuse the
                // stored object.
                return CActvGuildMerge.sInstance ??
                    (CActvGuildMerge.sInstance = CActvGuildMerge.CreateInstance(CActvGuildMerge.AssetPath));
            }
        }

        /// <summary>
        /// TryGetValue yields null for unknown ids instead of throwing, so callers must check the
        /// result.
        /// </summary>
        public static CActvGuildMergeCfg I(int typeID)
        {
            CActvGuildMergeCfg value;

            if (!CActvGuildMerge.Instance.Configs.TryGetValue(typeID, out value))
            {
                return null;
            }

            return value;
        }

        /// <summary>
        /// Reports parsed rows, which can differ from CfgCount.
        /// </summary>
        public static int Count
        {
            get { return CActvGuildMerge.Instance.Configs.Count; }
        }

        public static bool ContainsKey(int typeID)
        {
            return CActvGuildMerge.Instance.Configs.ContainsKey(typeID);
        }

        /// <summary>
        /// Builds a new instance from the same AssetPath; objects fetched earlier are not updated.
        /// </summary>
        public static void Reload()
        {
            CActvGuildMerge.sInstance = CActvGuildMerge.CreateInstance(CActvGuildMerge.AssetPath);
        }

        private static CActvGuildMerge sInstance;
    }

    /// <summary>
    /// 公会合并
    /// </summary>
    public sealed class CActvGuildMergeCfg : ICfgProtoBase
    {
        /// <summary>
        /// 配置编号
        /// </summary>
        public int ID { get; }

        /// <summary>
        /// 内容编号
        /// </summary>
        public int ContentID { get; }

        /// <summary>
        /// 公会成员数量（起始）
        /// </summary>
        public int MenberNumBegin { get; }

        /// <summary>
        /// 公会成员数量（结束）
        /// </summary>
        public int MenberNumEnd { get; }

        /// <summary>
        /// 道具
        /// </summary>
        public int RewardID { get; }

        /// <summary>
        /// Fields 1 to 5 are varints at tags 8 to 40, and any absent field stays 0. MenberNumBegin
        /// and MenberNumEnd are stored as read, with no check that begin is not above end.
        /// </summary>
        public CActvGuildMergeCfg(CodedInputStream reader)
        {
            this.ID = 0;
            this.ContentID = 0;
            this.MenberNumBegin = 0;
            this.MenberNumEnd = 0;
            this.RewardID = 0;

            uint tag;

            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        this.ID = reader.ReadInt32();
                        break;
                    case 16:
                        this.ContentID = reader.ReadInt32();
                        break;
                    case 24:
                        this.MenberNumBegin = reader.ReadInt32();
                        break;
                    case 32:
                        this.MenberNumEnd = reader.ReadInt32();
                        break;
                    case 40:
                        this.RewardID = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
    }
}

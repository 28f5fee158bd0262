/*
 * Loads the sentence-library config table from its protobuf asset and exposes it through a lazily
 * loaded shared instance. The table constructor reads a row count (field 1), row entries (field 2)
 * and group-to-ids entries (field 3), where each entry is a nested message with an int key and a
 * value. Rows are decoded by CHeroSecretCfg into ID, Group and two reward numbers. The description
 * text for a row is built from its ID on first read of Desc and cached.
 */
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    /// <summary>
    /// 版本:GARBEZO.Cfg.Gen
    /// 名字：武将句子库
    /// </summary>
    public sealed class CHeroSecret : ConfigBase<CHeroSecret, CHeroSecretCfg, int>, IConfig<CHeroSecretCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/HeroSecret.bytes";
        public const string FileName = "HeroSecret.bytes";
        private static CHeroSecret sInstance;
        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CHeroSecretCfg> Configs { get; }
        /// <summary>
        /// Built from top-level field 3 entries; each group key maps to a list of ints.
        /// </summary>
        public IReadOnlyDictionary<int, CListInt32InnerMessage> Group2Ids { get; }

        public CHeroSecret(CodedInputStream reader)
        {
            this.CfgCount = 0;
            var tmpConfigs = new Dictionary<int, CHeroSecretCfg>();
            var tmpGroup2Ids = new Dictionary<int, CListInt32InnerMessage>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0u)
            {
                switch (tag)
                {
                    case 8:
                        this.CfgCount = reader.ReadInt32();
                        // Presizing happens only while no row exists yet, so rows already read are
                        // never thrown away by a late count.
                        if (CfgCount > 0 && tmpConfigs.Count == 0)
                        {
                            tmpConfigs = new Dictionary<int, CHeroSecretCfg>(this.CfgCount);
                        }
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            int tid = 0;
                            CHeroSecretCfg titem = null;
                            uint subTag;
                            // The entry loop ends when ReadTag returns 0, at the entry's own end.
                            // Field 1 gives the key and field 2 the nested value.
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
                                            titem = new CHeroSecretCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Add throws on a repeated key, so one duplicated id stops the whole
                            // table from loading.
                            tmpConfigs.Add(tid, titem);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 26:
                        if (reader.ReadMessageStart())
                        {
                            int tid = 0;
                            CListInt32InnerMessage titem = null;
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
                                            titem = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // A group entry missing its value stores null, so readers of Group2Ids
                            // may get a null list for a present key.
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
        public static CHeroSecret Instance
        {
            // Created from AssetPath on first access and then reused until Reload.
            get { return sInstance ?? (sInstance = CreateInstance(AssetPath)); }
        }

        /// <summary>
        /// 使用时请用使用Instance
        /// </summary>
        public static CHeroSecretCfg I(int typeID)
        {
            // A null result covers both an unknown id and a row stored without a value.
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
            // Old references keep the previous data; the static helpers see the new table from
            // their next call.
            sInstance = CreateInstance(AssetPath);
        }
    }

    /// <summary>
    /// 武将句子库
    /// </summary>
    public sealed class CHeroSecretCfg : ICfgProtoBase
    {
        /// <summary>
        /// Cached description text, filled by the first Desc read.
        /// </summary>
        private string mDesc;
        public int ID { get; }
        public int Group { get; }
        public int FavorReward { get; }
        public int PointReward { get; }

        /// <summary>
        /// All four numbers default to 0 and stay 0 when their field is absent from the row
        /// message.
        /// </summary>
        public CHeroSecretCfg(CodedInputStream reader)
        {
            this.ID = 0;
            this.Group = 0;
            this.FavorReward = 0;
            this.PointReward = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0u)
            {
                switch (tag)
                {
                    case 8:
                        this.ID = reader.ReadInt32();
                        break;
                    case 16:
                        this.Group = reader.ReadInt32();
                        break;
                    // Tag 32 is field 4 and tag 40 is field 5. Field 3 is not read here, so it
                    // falls to the skip branch if present.
                    case 32:
                        this.FavorReward = reader.ReadInt32();
                        break;
                    case 40:
                        this.PointReward = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public string Desc
        {
            get
            {
                if (mDesc == null)
                {
                    // For ID 12 the key is "TXT_HeroSecret_Desc_12". It is interned and passed to
                    // CfgHelper, and the result is cached in mDesc.
                    mDesc = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern(string.Format("TXT_HeroSecret_Desc_{0}", this.ID)));
                }

                return mDesc;
            }
        }

    }
}

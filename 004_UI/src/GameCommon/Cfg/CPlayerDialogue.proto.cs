//此文件由工具自动生成，请勿直接修改。
using GARBEZO;
using System.Collections.Generic;
using GameCommon.Pool;
using IEnumerable = System.Collections.IEnumerable;
using IEnumerator = System.Collections.IEnumerator;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    /// <summary>
    /// 海盗语音库配置
    /// </summary>
    public sealed class CPlayerDialogue : ConfigBase<CPlayerDialogue, CPlayerDialogueCfg, int>, IConfig<CPlayerDialogueCfg, int>
    {
        /// <summary>
        /// Path that Instance and Reload load from.
        /// </summary>
        public const string AssetPath = "Assets/Res/Config/ProtoGen/PlayerDialogue.bytes";
        public const string FileName = "PlayerDialogue.bytes";
        /// <summary>
        /// Count from field 1. It only sizes the dictionary and can differ from Configs.Count.
        /// </summary>
        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CPlayerDialogueCfg> Configs { get; }
        /// <summary>
        /// IDs from packed field 3, kept in data order.
        /// </summary>
        public IReadOnlyList<int> IDs { get; }
        #region 构造函数
        /// <summary>
        /// Decodes the count (tag 8), ID-to-row entries (tag 18) and a packed ID list (tag 26).
        /// Other tags are skipped.
        /// </summary>
        public CPlayerDialogue(CodedInputStream reader)
        {
            CfgCount = 0;
            var configs = new Dictionary<int, CPlayerDialogueCfg>();
            // Scratch list, disposed when the constructor ends, so its contents are copied out
            // below.
            using var __scope_IDs = ListPool<int>.Get(out var iDs); 
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        CfgCount = reader.ReadInt32();
                        // Resizes only before any row is added, so earlier rows are kept.
                        if (CfgCount > 0 && configs.Count == 0)
                        {
                            configs = new Dictionary<int, CPlayerDialogueCfg>(CfgCount);
                        }

                    }
                    break;
                    case 18:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // A missing inner key gives 0, and a missing nested row leaves null in
                            // the map.
                            var key = 0;
                            CPlayerDialogueCfg value = null;

                            uint inner_tag;
                            while ((inner_tag = reader.ReadTag()) != 0)
                            {
                                switch (inner_tag)
                                {
                                    case 8:
                                    {
                                        key = reader.ReadInt32();
                                    }
                                    break;
                                    case 18:
                                    {
                                        if (reader.ReadMessageStart())
                                        {
                                            value = new CPlayerDialogueCfg(reader);
                                            reader.ReadMessageEnd();
                                        }
                                    }
                                    break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // A duplicate ID makes Dictionary.Add throw and stops the load.
                            configs.Add(key, value);
                            reader.ReadMessageEnd();
                        }
                    }
                    break;
                    case 26:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // Reads int32 values until the packed block's limit is reached. For
                            // example, a block holding 4 and 9 adds two IDs.
                            while (!reader.ReachedLimit)
                            {
                                var item = reader.ReadInt32();
                                iDs.Add(item);
                            }
                            reader.ReadMessageEnd();
                        }
                    }
                    break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            Configs = configs;
            // Copied to an array before the pooled list is disposed.
            IDs = iDs.ToArray();
        }
        #endregion
        #region 静态方法
        private static CPlayerDialogue sInstance;
        /// <summary>
        /// Loaded on first access and cached until Reload.
        /// </summary>
        public static CPlayerDialogue Instance => sInstance ??= CreateInstance(AssetPath);
        /// <summary>
        /// 通过ID获取条目
        /// </summary>
        /// <param name="typeID">条目的ID</param>
        /// <returns>条目内容实体</returns>
        public static CPlayerDialogueCfg I(int typeID)
        {
            // Null for an unknown ID instead of an exception.
            return Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
        }

        /// <summary>
        /// 条目总数量
        /// </summary>
        public static int Count => Instance.Configs.Count;

        /// <summary>
        /// 条目是否包含指定ID
        /// </summary>
        /// <param name="typeID">条目的ID</param>
        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }

        /// <summary>
        /// 重载配置
        /// </summary>
        public static void Reload()
        {
            // Replaces the cached instance; references taken earlier keep the old table.
            sInstance = CreateInstance(AssetPath);
        }
        #endregion
    }

    /// <summary>
    /// 海盗语音库配置
    /// </summary>
    public sealed class CPlayerDialogueCfg : ICfgProtoBase
    {
        private string mTXTDesc;
        public int ID { get; }
        /// <summary>
        /// Only field 1 (tag 8) is read. Every other tag is skipped, so a row carries just its ID.
        /// </summary>
        public CPlayerDialogueCfg(CodedInputStream reader)
        {
            ID = 0;
            uint inner_tag;
            while ((inner_tag = reader.ReadTag()) != 0)
            {
                if (inner_tag == 8)
                {
                    ID = reader.ReadInt32();
                }
                else
                {
                    reader.SkipLastField();
                }
            }
            #region 生成代码
            #endregion
        }
        public string TXTDesc
        {
            get
            {
                if (mTXTDesc == null)
                {
                    // The text key comes from the ID, e.g. ID 7 gives
                    // "TXT_PlayerDialogue_TXTDesc_7". The result is cached unless the helper
                    // returns null, in which case the lookup repeats.
                    mTXTDesc = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_PlayerDialogue_TXTDesc_{ID}"));
                }
                return mTXTDesc;
            }
        }

    }
}

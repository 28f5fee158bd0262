/*
 * Decodes the random game tips table from a protobuf byte stream into a read-only dictionary of
 * rows keyed by int ID. The outer constructor reads an optional row count (field 1) to presize the
 * dictionary and one map entry per row (field 2), each with a nested CGameTipsCfg parsed from the
 * same reader. A row stores only its ID, and its tip text is fetched lazily from a key built from
 * that ID. Static helpers serve lookups from a lazily built instance, and Reload rebuilds it from
 * AssetPath.
 */
using System.Buffers;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using GARBEZO;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    /// <summary>
    /// 游戏随机tips
    /// </summary>
    public sealed class CGameTips : ConfigBase<CGameTips, CGameTipsCfg, int>, IConfig<CGameTipsCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/GameTips.bytes";

        public const string FileName = "GameTips.bytes";

        /// <summary>
        /// 配置条数
        /// </summary>
        public int CfgCount { get; }

        public IReadOnlyDictionary<int, CGameTipsCfg> Configs { get; }

        public CGameTips(CodedInputStream reader)
        {
            CfgCount = 0;
            // Default-capacity dictionary, presized only if the count field comes before any
            // entry.
            var configs = new Dictionary<int, CGameTipsCfg>();
            while (true)
            {
                var tag = reader.ReadTag();
                if (tag == 0)
                    break;
                switch (tag)
                {
                    case 8:
                    {
                        CfgCount = reader.ReadInt32();
                        if (CfgCount > 0 && configs.Count == 0)
                        {
                            configs = new Dictionary<int, CGameTipsCfg>(CfgCount);
                        }
                        break;
                    }
                    case 18:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // A missing ID means key 0, and a missing row message stores null for
                            // that key.
                            int __idValue = 0;
                            CGameTipsCfg __cfgValue = null;
                            while (true)
                            {
                                uint key = reader.ReadTag();
                                if (key == 0)
                                    break;
                                switch (key)
                                {
                                    case 8:
                                    {
                                        __idValue = reader.ReadInt32();
                                        break;
                                    }
                                    case 18:
                                    {
                                        if (reader.ReadMessageStart())
                                        {
                                            __cfgValue = new CGameTipsCfg(reader);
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
                            // Dictionary.Add throws on a repeated ID.
                            configs.Add(__idValue, __cfgValue);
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
            Configs = configs;
        }
        #region Helper

        private static CGameTips sInstance;

        /// <summary>
        /// Built on first access and reused until Reload.
        /// </summary>
        public static CGameTips Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        public static CGameTipsCfg I(int typeID)
        {
            return Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
        }

        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

        /// <summary>
        /// 重新加载配置
        /// </summary>
        public static void Reload()
        {
            // Rows fetched before the swap keep the old data.
            sInstance = CreateInstance(AssetPath);
        }

        #endregion
    }
    /// <summary>
    /// 游戏随机tips配置
    /// </summary>
    public sealed class CGameTipsCfg : ICfgProtoBase
    {
        /// <summary>
        /// 游戏随机tips表
        /// </summary>
        public int ID { get; }

        /// <summary>
        /// Only tag 8 (field 1, varint) is read. Every other tag is skipped, so ID stays 0 if the
        /// row omits it.
        /// </summary>
        public CGameTipsCfg(CodedInputStream reader)
        {
            ID = 0;
            while (true)
            {
                var tag = reader.ReadTag();
                if (tag == 0)
                    break;
                switch (tag)
                {
                    case 8:
                    {
                        ID = reader.ReadInt32();
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }
        #region Cfg

        /// <summary>
        /// Cache for GameTips, filled from the key TXT_GameTips_GameTips_ followed by ID (for
        /// example, ID 1003 gives TXT_GameTips_GameTips_1003). A null helper result is not cached
        /// and is looked up again on the next read.
        /// </summary>
        private string mGameTips;

        /// <summary>
        /// 游戏内中文，类型2填写id为 1000+序号
        /// </summary>
        public string GameTips => mGameTips ?? (mGameTips = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_GameTips_GameTips_{ID}")));

        #endregion
    }
}

/*
 * Decodes the game scene (battle mode) table from a protobuf byte stream into a read-only
 * dictionary of rows keyed by int ID. The outer constructor reads an optional row count (field 1)
 * to presize the dictionary and one map entry per row (field 2), whose nested CGameScenesCfg
 * parses itself from the same reader. Each row stores a scene name and a loading background key,
 * and resolves its display name and rule text lazily from keys built from its ID. Static helpers
 * serve lookups from a lazily built instance, and Reload rebuilds it from AssetPath.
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
    /// 战斗模式表
    /// </summary>
    public sealed class CGameScenes : ConfigBase<CGameScenes, CGameScenesCfg, int>, IConfig<CGameScenesCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/GameScenes.bytes";

        public const string FileName = "GameScenes.bytes";

        /// <summary>
        /// 配置条数
        /// </summary>
        public int CfgCount { get; }

        public IReadOnlyDictionary<int, CGameScenesCfg> Configs { get; }

        public CGameScenes(CodedInputStream reader)
        {
            CfgCount = 0;
            // Default-capacity dictionary, replaced by a presized one only when the count precedes
            // every entry.
            var configs = new Dictionary<int, CGameScenesCfg>();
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
                            configs = new Dictionary<int, CGameScenesCfg>(CfgCount);
                        }
                        break;
                    }
                    case 18:
                    {
                        if (reader.ReadMessageStart())
                        {
                            int __idValue = 0;
                            CGameScenesCfg __cfgValue = null;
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
                                            __cfgValue = new CGameScenesCfg(reader);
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
                            // Dictionary.Add throws on a repeated ID, so duplicates stop the load.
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

        private static CGameScenes sInstance;

        /// <summary>
        /// Built and cached on first access. Reload is the only code that replaces it.
        /// </summary>
        public static CGameScenes Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// Returns null for an unknown typeID instead of throwing.
        /// </summary>
        public static CGameScenesCfg I(int typeID)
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
            // Old references keep the previous table and rows after this swap.
            sInstance = CreateInstance(AssetPath);
        }

        #endregion
    }
    /// <summary>
    /// 战斗模式配置
    /// </summary>
    public sealed class CGameScenesCfg : ICfgProtoBase
    {
        /// <summary>
        /// 玩法模式ID
        /// </summary>
        public int ID { get; }

        /// <summary>
        /// 场景名称
        /// </summary>
        public string SceneName { get; } = "";

        /// <summary>
        /// 地图加载背景图
        /// </summary>
        [ClientOnly]
        public string DKLoadingBg { get; } = "";

        /// <summary>
        /// Only fields 1, 4 and 5 (tags 8, 34, 42) are read. Fields 2 and 3, if present, are
        /// skipped by default.
        /// </summary>
        public CGameScenesCfg(CodedInputStream reader)
        {
            ID = 0;
            SceneName = "";
            DKLoadingBg = "";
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
                    case 34:
                    {
                        // Interned so rows sharing a scene name share one string. It stays an
                        // empty string when the field is absent.
                        SceneName = string.Intern(reader.ReadString());
                        break;
                    }
                    case 42:
                    {
                        // Tag 42 is field 5 with wire type 2 (5 << 3 | 2).
                        DKLoadingBg = string.Intern(reader.ReadString());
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
        /// Cache for ShowName (and mRuleDesc, on the next line, for RuleDesc). ID 3 gives the keys
        /// TXT_GameScenes_ShowName_3 and TXT_GameScenes_RuleDesc_3. A null helper result is not
        /// cached, so the lookup repeats.
        /// </summary>
        private string mShowName;
        private string mRuleDesc;

        /// <summary>
        /// 玩法模式名称
        /// </summary>
        public string ShowName => mShowName ?? (mShowName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_GameScenes_ShowName_{ID}")));

        /// <summary>
        /// 规则描述
        /// </summary>
        public string RuleDesc => mRuleDesc ?? (mRuleDesc = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_GameScenes_RuleDesc_{ID}")));

        #endregion
    }
}

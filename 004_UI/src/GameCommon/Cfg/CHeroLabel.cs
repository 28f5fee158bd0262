/*
 * Loads the protobuf-encoded hero label table into a read-only ID-to-row map, served through a
 * lazily created static singleton. The outer constructor reads a row count used to pre-size the
 * map, followed by repeated entries pairing an int ID with a nested row. Each CHeroLabelCfg row
 * reads an ID and an interned label string. Its Tip property builds the text key
 * TXT_HeroLabel_Tip_ followed by the ID, passes it through CfgHelper.CheckAndConvertCfgTxtToEmpty,
 * and caches the result. For example, ID 7 gives the key TXT_HeroLabel_Tip_7. The static helpers
 * all go through Instance, and Reload swaps in a freshly created table.
 */
using System;
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    /// <summary>
    /// 配置集合封装类
    /// </summary>
    public sealed class CHeroLabel : ConfigBase<CHeroLabel, CHeroLabelCfg, Int32>, IConfig<CHeroLabelCfg, Int32>
    {
        /// <summary>
        /// 配置的相对路径
        /// </summary>
        public const string AssetPath = "Assets/Res/Config/ProtoGen/HeroLabel.bytes";

        /// <summary>
        /// 文件名称
        /// </summary>
        public const string FileName = "HeroLabel.bytes";

        /// <summary>
        /// 单例引用
        /// </summary>
        private static CHeroLabel sInstance;

        /// <summary>
        /// 总个数
        /// </summary>
        public Int32 CfgCount { get; }

        /// <summary>
        /// 配置集合
        /// </summary>
        public IReadOnlyDictionary<Int32, CHeroLabelCfg> Configs { get; }

        /// <summary>
        /// 构造函数（内部由pb配置表生成工具使用）
        /// </summary>
        public CHeroLabel(CodedInputStream reader)
        {
            // The map is re-created pre-sized only when a positive count arrives before any row
            // has been stored.
            CfgCount = 0;
            Dictionary<Int32, CHeroLabelCfg> _Configs = new Dictionary<Int32, CHeroLabelCfg>();
            uint number;
            // Tag 8 is field 1 varint and tag 18 is field 2 length-delimited. Reading stops when
            // ReadTag returns 0.
            while ((number = reader.ReadTag()) != 0)
            {
                switch (number)
                {
                    case 8:
                        CfgCount = reader.ReadInt32();
                        if (CfgCount > 0 && _Configs.Count == 0)
                        {
                            _Configs = new Dictionary<Int32, CHeroLabelCfg>(CfgCount);
                        }
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            // An entry without a key tag lands under 0, and one without a nested
                            // row stores null.
                            Int32 key = 0;
                            CHeroLabelCfg value = null;
                            uint number2;
                            while ((number2 = reader.ReadTag()) != 0)
                            {
                                switch (number2)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            value = new CHeroLabelCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Dictionary.Add throws on a duplicate ID, aborting the load of the
                            // table.
                            _Configs.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    default:
                        // Unknown top-level fields are skipped.
                        reader.SkipLastField();
                        break;
                }
            }
            Configs = _Configs;
        }

        /// <summary>
        /// 全局单例
        /// </summary>
        public static CHeroLabel Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// 根据ID获取配置
        /// </summary>
        public static CHeroLabelCfg I(Int32 typeID)
        {
            // Returns null for an unknown ID, and triggers loading of the table on first use.
            return Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
        }

        /// <summary>
        /// 全表配置数
        /// </summary>
        public static int Count => Instance.Configs.Count;

        /// <summary>
        /// 是否存在某个配置
        /// </summary>
        public static bool ContainsKey(Int32 typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }

        /// <summary>
        /// 用于编辑器重新加载配置
        /// </summary>
        public static void Reload()
        {
            // Objects obtained before the reload keep the old table.
            sInstance = CreateInstance(AssetPath);
        }
    }


    /// <summary>
    /// 单个配置数据
    /// </summary>
    public sealed class CHeroLabelCfg : ICfgProtoBase
    {
        /// <summary>
        /// ID
        /// </summary>
        [ClientOnly]
        public Int32 ID { get; }

        /// <summary>
        /// 配置字段
        /// </summary>
        [ClientOnly]
        public string Label { get; } = "";



        /// <summary>
        /// 单个配置构造（内部由pb配置表生成工具使用）
        /// </summary>
        public CHeroLabelCfg(CodedInputStream reader)
        {//清理字段
            ID = 0;
            Label = "";
            uint number;
            // Field 1 (tag 8) holds the ID and field 2 (tag 18) the label. Other tags are skipped,
            // so the label stays empty when it is absent.
            while ((number = reader.ReadTag()) != 0)
            {
                switch (number)
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 18:
                        // Interning makes equal labels across rows share one string instance.
                        Label = string.Intern(reader.ReadString());
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// 获取标签词条提示
        /// </summary>
        public string Tip => mTip ?? (mTip = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_HeroLabel_Tip_{ID}")));private string mTip;
    }
}

/*
 * Decodes the protobuf-encoded hero question table into read-only lookups behind a lazily created
 * static singleton. The outer constructor reads a row count used to pre-size the rows map,
 * repeated entries pairing an int ID with a CHeroQuestionCfg row, and repeated entries pairing an
 * int key with a CListInt32InnerMessage, which fill RelateSecret2Ids. Each row reads four ints
 * from the stream. Its description text is not stored in the data: it is looked up lazily from a
 * key built from the row ID. The static helpers go through Instance, which calls the inherited
 * CreateInstance with AssetPath on first use, and Reload swaps in a new instance.
 */
using System;
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    /// <summary>
    /// 配置集合封装类
    /// </summary>
    public sealed class CHeroQuestion : ConfigBase<CHeroQuestion, CHeroQuestionCfg, Int32>, IConfig<CHeroQuestionCfg, Int32>
    {
        /// <summary>
        /// 配置的相对路径
        /// </summary>
        public const string AssetPath = "Assets/Res/Config/ProtoGen/HeroQuestion.bytes";

        /// <summary>
        /// 文件名称
        /// </summary>
        public const string FileName = "HeroQuestion.bytes";

        /// <summary>
        /// 单例引用
        /// </summary>
        private static CHeroQuestion sInstance;

        /// <summary>
        /// 总个数
        /// </summary>
        public Int32 CfgCount { get; }

        /// <summary>
        /// 配置集合
        /// </summary>
        public IReadOnlyDictionary<Int32, CHeroQuestionCfg> Configs { get; }

        /// <summary>
        /// 关联的秘闻id和试炼ids
        /// </summary>
        public IReadOnlyDictionary<Int32, CListInt32InnerMessage> RelateSecret2Ids { get; }

        /// <summary>
        /// 构造函数（内部由pb配置表生成工具使用）
        /// </summary>
        public CHeroQuestion(CodedInputStream reader)
        {
            // The count stays 0 if field 1 is absent.
            CfgCount = 0;
            Dictionary<Int32, CHeroQuestionCfg> _Configs = new Dictionary<Int32, CHeroQuestionCfg>();
            // RelateSecret2Ids starts unsized and stays empty if the stream has no field-3
            // entries.
            var _RelateSecret2Ids = new Dictionary<Int32, CListInt32InnerMessage>();
            uint number;
            // Tags follow the protobuf layout: 8 is field 1 varint, while 18 and 26 are fields 2
            // and 3, length-delimited. A tag of 0 ends the loop.
            while ((number = reader.ReadTag()) != 0)
            {
                switch (number)
                {
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // Pre-sizing happens only when a positive count is read before any row.
                        // For example, a count of 30 read first gives a map sized for 30.
                        if (CfgCount > 0 && _Configs.Count == 0)
                        {
                            _Configs = new Dictionary<Int32, CHeroQuestionCfg>(CfgCount);
                        }
                        break;
                    case 18:
                        // The start and end calls bracket one entry. An entry missing its key is
                        // stored under 0, and one missing its row is stored as null.
                        if (reader.ReadMessageStart())
                        {
                            Int32 key = 0;
                            CHeroQuestionCfg value = null;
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
                                            value = new CHeroQuestionCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Add throws on a duplicate ID, aborting the load.
                            _Configs.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 26:
                        {
                            // A field-3 entry holds an int key in field 1 and a nested list
                            // message in field 2.
                            if (reader.ReadMessageStart())
                            {
                                Int32 __key = 0;
                                // The value remains null when the entry carries no field 2.
                                CListInt32InnerMessage __value = null;
                                uint number2;
                                while ((number2 = reader.ReadTag()) != 0)
                                {
                                    switch (number2)
                                    {
                                        case 8:
                                            __key = reader.ReadInt32();
                                            break;
                                        case 18:
                                            if (reader.ReadMessageStart())
                                            {
                                                // The nested constructor reads the list's bytes from
                                                // the shared reader, and the end call then closes
                                                // that scope.
                                                __value = new CListInt32InnerMessage(reader);
                                                reader.ReadMessageEnd(false);
                                            }
                                            break;
                                        default:
                                            reader.SkipLastField();
                                            break;
                                    }
                                }
                                // A repeated key here also throws from Add.
                                _RelateSecret2Ids.Add(__key, __value);
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            // Both maps are published only after the whole stream has been read.
            Configs = _Configs;
            RelateSecret2Ids = _RelateSecret2Ids;
        }

        /// <summary>
        /// 全局单例
        /// </summary>
        public static CHeroQuestion Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// 根据ID获取配置
        /// </summary>
        public static CHeroQuestionCfg I(Int32 typeID)
        {
            // Returns null for an unknown ID. The first call triggers loading.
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
            // Only the rows map is checked, not RelateSecret2Ids.
            return Instance.Configs.ContainsKey(typeID);
        }

        /// <summary>
        /// 用于编辑器重新加载配置
        /// </summary>
        public static void Reload()
        {
            // Replaces the cached instance. Earlier references keep the previous data.
            sInstance = CreateInstance(AssetPath);
        }
    }


    /// <summary>
    /// 单个配置数据
    /// </summary>
    public sealed class CHeroQuestionCfg : ICfgProtoBase
    {
        /// <summary>
        /// ID
        /// </summary>
        public Int32 ID { get; }

        /// <summary>
        /// 关联秘闻ID
        /// </summary>
        public Int32 RelateSecret { get; }

        /// <summary>
        /// 正确选项
        /// </summary>
        public Int32 RightOption { get; }

        /// <summary>
        /// 可选人员ID
        /// </summary>
        public Int32 Option { get; }

        /// <summary>
        /// 题目描述
        /// </summary>
        private string mDesc;

        /// <summary>
        /// 单个配置构造（内部由pb配置表生成工具使用）
        /// </summary>
        public CHeroQuestionCfg(CodedInputStream reader)
        {//清理字段
            // All four ints default to 0 when their tag is absent.
            ID = 0;
            RelateSecret = 0;
            RightOption = 0;
            Option = 0;
            uint number;
            // Recognised tags are 8, 24, 32 and 40, which are fields 1, 3, 4 and 5 as varints.
            // Field 2 has no case, so whatever it carries is skipped along with any other unknown
            // tag.
            while ((number = reader.ReadTag()) != 0)
            {
                switch (number)
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 24:
                        RelateSecret = reader.ReadInt32();
                        break;
                    case 32:
                        RightOption = reader.ReadInt32();
                        break;
                    case 40:
                        Option = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Builds the text key from the row ID, so ID 12 gives TXT_HeroQuestion_Desc_12. The key is
        /// interned, passed through CfgHelper.CheckAndConvertCfgTxtToEmpty, and the result is
        /// cached in mDesc. If the helper returns null, the lookup is repeated on the next access.
        /// </summary>
        public string Desc => mDesc ?? (mDesc = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_HeroQuestion_Desc_{ID}")));
    }}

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
    /// 折扣礼包
    /// </summary>
    public sealed class CPiggyBank : ConfigBase<CPiggyBank, CPiggyBankCfg, int>, IConfig<CPiggyBankCfg, int>
    {
        /// <summary>
        /// Asset location used by both Instance and Reload.
        /// </summary>
        public const string AssetPath = "Assets/Res/Config/ProtoGen/PiggyBank.bytes";
        public const string FileName = "PiggyBank.bytes";
        /// <summary>
        /// Count read from field 1. It is used only to presize Configs, so it may not equal
        /// Configs.Count.
        /// </summary>
        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CPiggyBankCfg> Configs { get; }
        /// <summary>
        /// Maps the int key of each field-3 entry to a nested list message. Nothing here checks
        /// these keys against the rows' GroupId.
        /// </summary>
        public IReadOnlyDictionary<int, CListInt32InnerMessage> GroupInfo { get; }
        #region 构造函数
        /// <summary>
        /// Decodes the table. Field 1 (tag 8) is the count, field 2 (tag 18 = 2 &lt;&lt; 3 | 2)
        /// carries ID-to-row entries, and field 3 (tag 26) carries group entries. Any other tag is
        /// skipped.
        /// </summary>
        public CPiggyBank(CodedInputStream reader)
        {
            CfgCount = 0;
            var configs = new Dictionary<int, CPiggyBankCfg>();
            var groupInfo = new Dictionary<int, CListInt32InnerMessage>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        CfgCount = reader.ReadInt32();
                        // Reallocates only while configs is still empty, so entries read before a
                        // late count are not lost.
                        if (CfgCount > 0 && configs.Count == 0)
                        {
                            configs = new Dictionary<int, CPiggyBankCfg>(CfgCount);
                        }

                    }
                    break;
                    case 18:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // Missing inner fields leave the key at 0 and the row null.
                            var key = 0;
                            CPiggyBankCfg value = null;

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
                                            // The nested constructor consumes the row's fields
                                            // until the reader reaches the end of the nested
                                            // message.
                                            value = new CPiggyBankCfg(reader);
                                            reader.ReadMessageEnd();
                                        }
                                    }
                                    break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // A duplicate ID makes Dictionary.Add throw, which aborts the whole
                            // load.
                            configs.Add(key, value);
                            reader.ReadMessageEnd();
                        }
                    }
                    break;
                    case 26:
                    {
                        // Same entry layout as field 2, with a list message as the value.
                        if (reader.ReadMessageStart())
                        {
                            var key = 0;
                            CListInt32InnerMessage value = null;

                            uint inner_tag_1;
                            while ((inner_tag_1 = reader.ReadTag()) != 0)
                            {
                                switch (inner_tag_1)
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
                                            value = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd();
                                        }
                                    }
                                    break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // As with Configs, a repeated group key throws and stops the load.
                            groupInfo.Add(key, value);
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
            GroupInfo = groupInfo;
        }
        #endregion
        #region 静态方法
        private static CPiggyBank sInstance;
        /// <summary>
        /// Loaded on first use and cached until Reload replaces it.
        /// </summary>
        public static CPiggyBank Instance => sInstance ??= CreateInstance(AssetPath);
        /// <summary>
        /// 通过ID获取条目
        /// </summary>
        /// <param name="typeID">条目的ID</param>
        /// <returns>条目内容实体</returns>
        public static CPiggyBankCfg I(int typeID)
        {
            // Unknown IDs return null rather than throwing.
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
            // Replaces the cached table. References taken from the previous instance still see the
            // old data.
            sInstance = CreateInstance(AssetPath);
        }
        #endregion
    }

    /// <summary>
    /// 折扣礼包
    /// </summary>
    public sealed class CPiggyBankCfg : ICfgProtoBase
    {
        /// <summary>
        /// Text caches for Name and ValueText, filled on first access.
        /// </summary>
        private string mName;
        private string mValueText;
        public int ID { get; }
        public int ResourceID { get; }
        public int Level { get; }
        public int PackID { get; }
        [ClientOnly]
        public string MainBg { get; } = "";
        public int Num { get; }
        public int GroupId { get; }
        /// <summary>
        /// Reads one row. Fields 1 to 4, 8 and 9 are varints, and field 7 is a string (58 = 7
        /// &lt;&lt; 3 | 2). Fields 5, 6 and any unknown tag fall to SkipLastField, and absent
        /// fields keep the 0 or "" defaults.
        /// </summary>
        public CPiggyBankCfg(CodedInputStream reader)
        {
            ID = 0;
            ResourceID = 0;
            Level = 0;
            PackID = 0;
            MainBg = "";
            Num = 0;
            GroupId = 0;
            uint inner_tag;
            while ((inner_tag = reader.ReadTag()) != 0)
            {
                switch (inner_tag)
                {
                    case 8:
                    {
                        ID = reader.ReadInt32();
                    }
                    break;
                    case 16:
                    {
                        ResourceID = reader.ReadInt32();
                    }
                    break;
                    case 24:
                    {
                        Level = reader.ReadInt32();
                    }
                    break;
                    case 32:
                    {
                        PackID = reader.ReadInt32();
                    }
                    break;
                    case 58:
                    {
                        // Interning lets rows with the same background path share one string.
                        MainBg = string.Intern(reader.ReadString());
                    }
                    break;
                    case 64:
                    {
                        Num = reader.ReadInt32();
                    }
                    break;
                    case 72:
                    {
                        GroupId = reader.ReadInt32();
                    }
                    break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            #region 生成代码
            #endregion
        }
        public string Name
        {
            get
            {
                if (mName == null)
                {
                    // Builds the key from ID, e.g. ID 12 gives "TXT_PiggyBank_Name_12", and caches
                    // the helper's result. A null result is looked up again on the next call.
                    mName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_PiggyBank_Name_{ID}"));
                }
                return mName;
            }
        }

        public string ValueText
        {
            get
            {
                if (mValueText == null)
                {
                    // Same lazy pattern as Name, keyed "TXT_PiggyBank_ValueText_{ID}".
                    mValueText = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_PiggyBank_ValueText_{ID}"));
                }
                return mValueText;
            }
        }

    }
}
